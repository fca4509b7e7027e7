using System;

namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// Holds the number of RTP packets lost by the video session.
    /// The number of packets is refreshed regularly.
    /// </summary>
    public class RtpPacketsLostRefreshedEventArgs : EventArgs, IDisposable
    {
        /// <summary>
        /// Guards Dispose(bool) so the clearing step runs only once.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Gets or sets the RtpPacketsLostRefreshedEventArgs instance.
        /// </summary>
        protected internal Lantedor.Sdk.Media.RtpPacketsLostRefreshedEventArgs RtpPacketsLostRefreshedEventArgsInstance { get; protected set; }

        /// <summary>
        /// Number of packets lost.
        /// </summary>
        public UInt32 RtpPacketsLost
        {
            get
            {
                try
                {
                    // The count is UInt32, so it runs from 0 to 4,294,967,295 and can never be
                    // negative.
                    return this.RtpPacketsLostRefreshedEventArgsInstance.RtpPacketsLost;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }

            set
            {
                try
                {
                    // Writes go to the wrapped event args, not to a copy held here.
                    this.RtpPacketsLostRefreshedEventArgsInstance.RtpPacketsLost = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.RtpPacketsLostRefreshedEventArgs instance from a
        /// Lantedor.Sdk.Media.RtpPacketsLostRefreshedEventArgs instance.
        /// </summary>
        internal RtpPacketsLostRefreshedEventArgs()
        {
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.RtpPacketsLostRefreshedEventArgs instance from a
        /// Lantedor.Sdk.Media.RtpPacketsLostRefreshedEventArgs instance.
        /// </summary>
        internal RtpPacketsLostRefreshedEventArgs(Lantedor.Sdk.Media.RtpPacketsLostRefreshedEventArgs instance)
        {
            // The parameterless constructor leaves this null, so RtpPacketsLost throws
            // NullReferenceException until it is set.
            this.RtpPacketsLostRefreshedEventArgsInstance = instance;
        }

        /// <summary>
        /// Finalizes an instance of the RtpPacketsLostRefreshedEventArgs class.
        /// </summary>
        ~RtpPacketsLostRefreshedEventArgs()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by this RtpPacketsLostRefreshedEventArgs.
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
                this.RtpPacketsLostRefreshedEventArgsInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
