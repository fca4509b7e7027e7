using System;
namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// Reports whether buffered data can be written fast enough. It is read-only, and the flag is
    /// taken from the wrapped args at each access.
    /// </summary>
    public class BufferingWriteCapacityChangedEventArgs : EventArgs, IDisposable
    {
        protected internal Lantedor.Sdk.Media.BufferingWriteCapacityChangedEventArgs BufferingWriteCapacityChangedEventArgsInstance { get; protected set; }
        Boolean m_disposed;
        public bool IsAbleToWriteFastEnough
        {
            get // Property getter
            {
				try
				{
					return this.BufferingWriteCapacityChangedEventArgsInstance.IsAbleToWriteFastEnough;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					// Only SdkException is rewrapped as the bridge exception; any other exception
					// type propagates as thrown.
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        internal BufferingWriteCapacityChangedEventArgs()
        {
        }
        
        internal BufferingWriteCapacityChangedEventArgs(Lantedor.Sdk.Media.BufferingWriteCapacityChangedEventArgs instance)
        {
            this.BufferingWriteCapacityChangedEventArgsInstance = instance;
        }
        
        ~BufferingWriteCapacityChangedEventArgs()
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
            if (!this.m_disposed)
            {
                // Dropping the reference leaves the wrapped args to the garbage collector; nothing
                // is closed or disposed on them here.
                this.BufferingWriteCapacityChangedEventArgsInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
