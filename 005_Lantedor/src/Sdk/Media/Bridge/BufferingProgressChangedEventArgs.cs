using System;
namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// Buffering progress event data exposing only a read-only percentage. The value is not clamped
    /// or checked here; it is whatever the wrapped args report.
    /// </summary>
    public class BufferingProgressChangedEventArgs : EventArgs, IDisposable
    {
        protected internal Lantedor.Sdk.Media.BufferingProgressChangedEventArgs BufferingProgressChangedEventArgsInstance { get; protected set; }
        Boolean m_disposed;
        public int BufferingProgressPercentage
        {
            get // Property getter
            {
				try
				{
					// Read on every access rather than cached, so it fails once Dispose has nulled
					// the instance.
					return this.BufferingProgressChangedEventArgsInstance.BufferingProgressPercentage;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        internal BufferingProgressChangedEventArgs()
        {
        }
        
        internal BufferingProgressChangedEventArgs(Lantedor.Sdk.Media.BufferingProgressChangedEventArgs instance)
        {
            this.BufferingProgressChangedEventArgsInstance = instance;
        }
        
        ~BufferingProgressChangedEventArgs()
        {
            Dispose(false);
        }
        
        /// <summary>
        /// Disposes this object by freeing the allocated resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running Dispose(false) after an explicit Dispose; the
            // m_disposed flag would make that call a no-op anyway.
            System.GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Disposes this object by freeing the allocated resources
        /// </summary>
        /// <param name="disposing">True if it is called from the Dispose method, False if it is called from the destructor</param>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!this.m_disposed)
            {
                this.BufferingProgressChangedEventArgsInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
