using System;
using Lantedor.Sdk.Media.Ptz;

namespace Lantedor.Sdk.Media.Bridge.Ptz
{
    /// <summary>
    /// Represents a normalized coordinates event.
    /// </summary>
    public class PtzNormalizedCoordinatesEventArgs : EventArgs, IDisposable
    {
        /// <summary>
        /// Guards Dispose(bool) so the clearing step runs only once.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Gets or sets the PtzNormalizedCoordinatesEventArgs instance.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs PtzNormalizedCoordinatesEventArgsInstance { get; protected set; }

        /// <summary>
        /// Gets the normalized coordinates.
        /// </summary>
        ///
        /// <value>
        /// The normalized coordinates.
        /// </value>
        public PtzNormalizedCoordinates Coordinates
        {
            get
            {
                // The null check sits outside the try, so a missing coordinate set yields null
                // rather than a wrapper around null. If these args were disposed or built with the
                // parameterless constructor, this line throws NullReferenceException instead.
                if (this.PtzNormalizedCoordinatesEventArgsInstance.Coordinates == null) {
                  return null;
                }

                try
                {
                    // ToBridge runs on every read of Coordinates; nothing is cached in this class.
                    return this.PtzNormalizedCoordinatesEventArgsInstance.Coordinates.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.Ptz.PtzNormalizedCoordinatesEventArgs instance from a
        /// Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs instance.
        /// </summary>
        internal PtzNormalizedCoordinatesEventArgs()
        {
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.Ptz.PtzNormalizedCoordinatesEventArgs instance from a
        /// Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs instance.
        /// </summary>
        internal PtzNormalizedCoordinatesEventArgs(Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs instance)
        {
            // The parameterless constructor leaves this null, and Coordinates then fails until it
            // is set through the protected setter.
            this.PtzNormalizedCoordinatesEventArgsInstance = instance;
        }

        /// <summary>
        /// Finalizes an instance of the PtzNormalizedCoordinatesEventArgs class.
        /// </summary>
        ~PtzNormalizedCoordinatesEventArgs()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by this PtzNormalizedCoordinatesEventArgs.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        ///
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only
        /// unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (this.m_disposed == false)
            {
                // Drops the reference only; the wrapped event args are not disposed here.
                this.PtzNormalizedCoordinatesEventArgsInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
