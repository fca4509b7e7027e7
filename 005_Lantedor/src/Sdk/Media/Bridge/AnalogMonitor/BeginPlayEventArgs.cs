using System;
namespace Lantedor.Sdk.Media.Bridge.AnalogMonitor
{
    /// <summary>
    /// Event data for the start of analog monitor playback. Every getter forwards on each call, so
    /// values reflect the wrapped SDK args at read time, not at construction.
    /// </summary>
    public class BeginPlayEventArgs : EventArgs, IDisposable
    {
        protected internal Lantedor.Sdk.Media.AnalogMonitor.BeginPlayEventArgs BeginPlayEventArgsInstance { get; protected set; }
        Boolean m_disposed;
        public System.Guid AnalogMonitorId
        {
            get // Property getter
            {
				try
				{
					return this.BeginPlayEventArgsInstance.AnalogMonitorId;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					// Only SdkException is rewrapped as the bridge exception. Other exceptions
					// pass through unchanged, including the NullReferenceException raised once the
					// wrapped args are null.
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        public System.Net.IPEndPoint MulticastEndPoint
        {
            get // Property getter
            {
				try
				{
					return this.BeginPlayEventArgsInstance.MulticastEndPoint;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        public System.Guid SourceId
        {
            get // Property getter
            {
				try
				{
					return this.BeginPlayEventArgsInstance.SourceId;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        public string Compression
        {
            get // Property getter
            {
				try
				{
					return this.BeginPlayEventArgsInstance.Compression;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        /// <summary>
        /// Leaves the wrapped args null, so every getter fails until a subclass sets the instance
        /// through the protected setter.
        /// </summary>
        internal BeginPlayEventArgs()
        {
        }
        
        internal BeginPlayEventArgs(Lantedor.Sdk.Media.AnalogMonitor.BeginPlayEventArgs instance)
        {
            this.BeginPlayEventArgsInstance = instance;
        }
        
        /// <summary>
        /// Destructor
        /// </summary>
        ~BeginPlayEventArgs()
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
            // The flag makes repeated calls no-ops. Both Dispose and the finalizer only drop the
            // reference; nothing is disposed on the wrapped args here.
            if (!this.m_disposed)
            {
                this.BeginPlayEventArgsInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
