using System;
namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// Connection error event data. ConnectionError is converted to the bridge type on each read,
    /// while ErrorDetails is returned as the wrapped args hold it.
    /// </summary>
    public class ConnectionErrorArgs : EventArgs, IDisposable
    {
        protected internal Lantedor.Sdk.Media.ConnectionErrorArgs ConnectionErrorArgsInstance { get; protected set; }
        Boolean m_disposed;
        public ConnectionError ConnectionError
        {
            get // Property getter
            {
				try
				{
					// ToBridge runs inside the try, so an SdkException from either the read or the
					// conversion is translated.
					return this.ConnectionErrorArgsInstance.ConnectionError.ToBridge();
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        public string ErrorDetails
        {
            get // Property getter
            {
				try
				{
					return this.ConnectionErrorArgsInstance.ErrorDetails;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        internal ConnectionErrorArgs()
        {
        }
        
        internal ConnectionErrorArgs(Lantedor.Sdk.Media.ConnectionErrorArgs instance)
        {
            this.ConnectionErrorArgsInstance = instance;
        }
        
        /// <summary>
        /// Destructor
        /// </summary>
        ~ConnectionErrorArgs()
        {
            Dispose(false);
        }
        
        /// <summary>
        /// Disposes this object by freeing the allocated resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Disposes this object by freeing the allocated resources
        /// </summary>
        /// <param name="disposing">True if it is called from the Dispose method, False if it is called from the destructor</param>
        protected virtual void Dispose(Boolean disposing)
        {
            // Only nulls this wrapper's reference; the wrapped args stay usable by any other
            // holder.
            if (!this.m_disposed)
            {
                this.ConnectionErrorArgsInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
