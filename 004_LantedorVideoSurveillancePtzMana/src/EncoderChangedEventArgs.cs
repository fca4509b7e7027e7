/*
 * Wraps the changed ProxyBufferVideoEncoderDevice for EncoderChanged events, which the bridge
 * relays from the real proxy.
 */
using System;
using System.Runtime.Serialization;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    [DataContract]
    public class EncoderChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Modified Encoder
        /// </summary>
        [DataMember]
        public ProxyBufferVideoEncoderDevice Encoder { get; private set; }

        /// <summary>
        /// Creates a new EncoderChangedEventArgs
        /// </summary>
        public EncoderChangedEventArgs(ProxyBufferVideoEncoderDevice encoder)
        {
            // Stores the caller's reference as given; a null encoder is accepted.
            Encoder = encoder;
        }
    }
}
