using System;
namespace Lantedor.Sdk.Media.Bridge
{
    public class BlockCameraUpdatedEventArgs : EventArgs, IDisposable
    {
        protected internal Lantedor.Sdk.Media.BlockCameraUpdatedEventArgs BlockCameraUpdatedEventArgsInstance { get; protected set; }
        Boolean m_disposed;
        /// <summary>
        /// Null on the wrapped side maps to null here. Otherwise each read converts the
        /// configuration again through ToBridge.
        /// </summary>
        public MediaBlockingConfiguration Configuration
        {
            get // Property getter
            {
				// Checked before the try so that ToBridge is only reached with a value. This first
				// read is outside the try, so an SdkException from it is not translated.
				if (this.BlockCameraUpdatedEventArgsInstance.Configuration == null)
				{
					return null;
				}
				
				try
				{
					return this.BlockCameraUpdatedEventArgsInstance.Configuration.ToBridge();
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        internal BlockCameraUpdatedEventArgs()
        {
        }
        
        internal BlockCameraUpdatedEventArgs(Lantedor.Sdk.Media.BlockCameraUpdatedEventArgs instance)
        {
            this.BlockCameraUpdatedEventArgsInstance = instance;
        }
        
        /// <summary>
        /// Destructor
        /// </summary>
        ~BlockCameraUpdatedEventArgs()
        {
            Dispose(false);
        }
        
        /// <summary>
        /// Disposes this object by freeing the allocated resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) runs before suppression, so if it threw, the finalizer would still be
            // queued.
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
                this.BlockCameraUpdatedEventArgsInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
