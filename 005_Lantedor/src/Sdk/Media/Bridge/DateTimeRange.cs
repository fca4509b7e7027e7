using System;
namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// Mutable time range wrapper. The public constructors create a new underlying range, while the
    /// internal one wraps an existing range, so changes made through either object show in both.
    /// </summary>
    public class DateTimeRange : IDisposable
    {
        protected internal Lantedor.Sdk.Media.DateTimeRange DateTimeRangeInstance { get; protected set; }
        Boolean m_disposed;
        public System.DateTime EndTime
        {
            get // Property getter
            {
				try
				{
					return this.DateTimeRangeInstance.EndTime;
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
					// Writes straight through. This class never compares StartTime with EndTime,
					// so any ordering rule is left to the wrapped range.
					this.DateTimeRangeInstance.EndTime = value;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        public System.DateTime StartTime
        {
            get // Property getter
            {
				try
				{
					return this.DateTimeRangeInstance.StartTime;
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
					this.DateTimeRangeInstance.StartTime = value;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        internal DateTimeRange(Lantedor.Sdk.Media.DateTimeRange instance)
        {
            this.DateTimeRangeInstance = instance;
        }
        
        /// <summary>
        /// Delegates to the internal constructor, so a publicly built range always has a wrapped
        /// instance until Dispose.
        /// </summary>
        public DateTimeRange()
            : this(instance : new Lantedor.Sdk.Media.DateTimeRange())
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the DateTimeRange class.
        /// </summary>
        public DateTimeRange(System.DateTime startTime, System.DateTime endTime)
            : this(instance : new Lantedor.Sdk.Media.DateTimeRange(startTime : startTime, endTime : endTime))
        {
        }
        
        /// <summary>
        /// Containment, including whether the bounds count as inside, is decided entirely by the
        /// wrapped range. Only SdkException is translated here.
        /// </summary>
        public bool ContainsTime(System.DateTime dateTime)
        {
			try
			{
				System.Boolean result = this.DateTimeRangeInstance.ContainsTime(dateTime);
				return (object.Equals(result, false) ? false : result);
			}
			catch (Lantedor.Sdk.SdkException ex)
			{
				throw new Lantedor.Sdk.Bridge.SdkException(ex);
			}
        }
        
        /// <summary>
        /// Destructor
        /// </summary>
        ~DateTimeRange()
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
            // After this, every property and ContainsTime fail with NullReferenceException, which
            // is not translated into the bridge exception.
            if (!this.m_disposed)
            {
                this.DateTimeRangeInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
