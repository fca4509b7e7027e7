/*
 * Wraps the changed ProxyBufferCamera for CameraChanged events, which the bridge relays from the
 * real proxy to its own subscribers.
 */
using System;
using System.Runtime.Serialization;
using Lantedor.Serialization;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    [DataContract]
    [BackwardCompatibilityIgnore(true)]
    public class CameraChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Modified Camera
        /// </summary>
        [DataMember]
        public ProxyBufferCamera Camera { get; private set; }

        /// <summary>
        /// Creates a new CameraChangedEventArgs
        /// </summary>
        public CameraChangedEventArgs(ProxyBufferCamera camera)
        {
            // Stores the caller's reference as given, with no copy or null check.
            Camera = camera;
        }
    }
}
