using System;

namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// Event args produced by the method <see cref="VideoStreamSession.StartedSinceTriggered"/>.
    /// </summary>
    public class StartedSinceRefreshedEventArgs : EventArgs, IDisposable
    {
        /// <summary>
        /// Guards Dispose(bool) so the clearing step runs only once.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Gets or sets the StartedSinceRefreshedEventArgs instance.
        /// </summary>
        protected internal Lantedor.Sdk.Media.StartedSinceRefreshedEventArgs StartedSinceRefreshedEventArgsInstance { get; protected set; }

        /// <summary>
        /// Gets the date time from which the stream has been started.
        /// </summary>
        ///
        /// <value>
        /// The started since.
        /// </value>
        public DateTime StartedSince
        {
            get
            {
                try
                {
                    // DateTime is a value type, so the caller receives a copy. Its Kind is
                    // whatever the wrapped args carry; no time-zone conversion happens here.
                    return this.StartedSinceRefreshedEventArgsInstance.StartedSince;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.StartedSinceRefreshedEventArgs instance from a
        /// Lantedor.Sdk.Media.StartedSinceRefreshedEventArgs instance.
        /// </summary>
        internal StartedSinceRefreshedEventArgs()
        {
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.StartedSinceRefreshedEventArgs instance from a
        /// Lantedor.Sdk.Media.StartedSinceRefreshedEventArgs instance.
        /// </summary>
        internal StartedSinceRefreshedEventArgs(Lantedor.Sdk.Media.StartedSinceRefreshedEventArgs instance)
        {
            // The parameterless constructor leaves this null, so StartedSince throws
            // NullReferenceException until it is set.
            this.StartedSinceRefreshedEventArgsInstance = instance;
        }

        /// <summary>
        /// Started-since event data that an extension raises.
        /// </summary>
        public StartedSinceRefreshedEventArgs(DateTime startedSince)
            : this(new Lantedor.Sdk.Media.StartedSinceRefreshedEventArgs(startedSince))
        {
        }

        /// <summary>
        /// Finalizes an instance of the StartedSinceRefreshedEventArgs class.
        /// </summary>
        ~StartedSinceRefreshedEventArgs()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by this StartedSinceRefreshedEventArgs.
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
                this.StartedSinceRefreshedEventArgsInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
