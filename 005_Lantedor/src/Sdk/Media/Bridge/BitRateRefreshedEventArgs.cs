using System;
namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// Bit rate event data. BitRate also has a setter that writes through to the wrapped args, so
    /// every holder of that same object sees the new value.
    /// </summary>
    public class BitRateRefreshedEventArgs : EventArgs, IDisposable
    {
        protected internal Lantedor.Sdk.Media.BitRateRefreshedEventArgs BitRateRefreshedEventArgsInstance { get; protected set; }
        Boolean m_disposed;
        public double BitRate
        {
            get // Property getter
            {
				try
				{
					return this.BitRateRefreshedEventArgsInstance.BitRate;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
            set // Property setter
            {
				try
				{
					// After disposal, or when built with the parameterless constructor, this
					// throws NullReferenceException, not the bridge exception.
					this.BitRateRefreshedEventArgsInstance.BitRate = value;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        internal BitRateRefreshedEventArgs()
        {
        }
        
        internal BitRateRefreshedEventArgs(Lantedor.Sdk.Media.BitRateRefreshedEventArgs instance)
        {
            this.BitRateRefreshedEventArgsInstance = instance;
        }

        /// <summary>
        /// Bit rate event data that an extension raises.
        /// </summary>
        public BitRateRefreshedEventArgs(double bitRate)
            : this(new Lantedor.Sdk.Media.BitRateRefreshedEventArgs(bitRate))
        {
        }
        
        ~BitRateRefreshedEventArgs()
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
            // Dispose(true) and the finalizer take the same path; the disposing flag is not
            // consulted.
            if (!this.m_disposed)
            {
                this.BitRateRefreshedEventArgsInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
