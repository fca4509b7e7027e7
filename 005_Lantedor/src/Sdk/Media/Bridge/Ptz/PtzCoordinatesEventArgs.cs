/*
 * Event arguments that deliver PTZ coordinates to public handlers, wrapping the internal
 * event-args object and handing out its coordinates as a bridge PtzCoordinates.
 */
using System;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge.Ptz
{
    public class PtzCoordinatesEventArgs : EventArgs, IDisposable
    {
        private bool m_disposed;

        protected internal Lantedor.Sdk.Media.Ptz.PtzCoordinatesEventArgs PtzCoordinatesEventArgsInstance { get; protected set; }

        /// <summary>
        /// Returns null when the internal event carries no coordinates; otherwise ToBridge converts
        /// them. The null test sits before the try, so only errors from the conversion are
        /// translated to the bridge SdkException.
        /// </summary>
        public PtzCoordinates Coordinates
        {
            get
            {
                //On method/property return always test for null
                if (PtzCoordinatesEventArgsInstance.Coordinates == null)
                    return null;
                try
                {
                    return PtzCoordinatesEventArgsInstance.Coordinates.ToBridge();
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        internal PtzCoordinatesEventArgs()
        {

        }

        internal PtzCoordinatesEventArgs(Lantedor.Sdk.Media.Ptz.PtzCoordinatesEventArgs instance)
        {
            PtzCoordinatesEventArgsInstance = instance;
        }

        ~PtzCoordinatesEventArgs()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears only this wrapper's reference; a coordinates object obtained earlier from
        /// Coordinates is not disposed by this call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                PtzCoordinatesEventArgsInstance = null;
                m_disposed = true;
            }
        }
    }
}
