using System;
namespace Lantedor.Sdk.Media.Bridge.AnalogMonitor
{
	/// <summary>
	/// CameraBlockedEventArgs class
	/// </summary>
    public class CameraBlockedEventArgs : EventArgs, IDisposable
    {
        /// <summary>
        /// Set by the internal constructor or a subclass. It is null after Dispose or when built
        /// with the parameterless constructor, and then every getter throws NullReferenceException
        /// rather than the bridge exception.
        /// </summary>
        protected internal Lantedor.Sdk.Media.AnalogMonitor.CameraBlockedEventArgs CameraBlockedEventArgsInstance { get; protected set; }
        Boolean m_disposed;
        public System.Guid AnalogMonitorId
        {
            get // Property getter
            {
				try
				{
					return this.CameraBlockedEventArgsInstance.AnalogMonitorId;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        /// <summary>
        /// Passed through exactly as the wrapped args report it; no range is checked here.
        /// </summary>
        public int BlockLevel
        {
            get // Property getter
            {
				try
				{
					return this.CameraBlockedEventArgsInstance.BlockLevel;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        /// <summary>
        /// The monitor, camera and user ids are separate calls into the wrapped args, not one
        /// snapshot taken together.
        /// </summary>
        public System.Guid CameraId
        {
            get // Property getter
            {
				try
				{
					return this.CameraBlockedEventArgsInstance.CameraId;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        public System.Guid UserId
        {
            get // Property getter
            {
				try
				{
					return this.CameraBlockedEventArgsInstance.UserId;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        internal CameraBlockedEventArgs()
        {
        }
        
        internal CameraBlockedEventArgs(Lantedor.Sdk.Media.AnalogMonitor.CameraBlockedEventArgs instance)
        {
            this.CameraBlockedEventArgsInstance = instance;
        }
        
        ~CameraBlockedEventArgs()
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
            // The second and later calls find m_disposed set and do nothing.
            if (!this.m_disposed)
            {
                this.CameraBlockedEventArgsInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
