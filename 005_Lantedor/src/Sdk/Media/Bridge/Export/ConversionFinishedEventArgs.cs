using System;
namespace Lantedor.Sdk.Media.Bridge.Export
{
    /// <summary>
    /// Outcome of an export conversion: an error message, the exception details, and a result
    /// converted to the bridge type on each read.
    /// </summary>
    public class ConversionFinishedEventArgs : EventArgs, IDisposable
    {
        protected internal Lantedor.Sdk.Media.Export.ConversionFinishedEventArgs ConversionFinishedEventArgsInstance { get; protected set; }
        Boolean m_disposed;
        public string ErrorMessage
        {
            get // Property getter
            {
				try
				{
					return this.ConversionFinishedEventArgsInstance.ErrorMessage;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        public System.Exception ExceptionDetails
        {
            get // Property getter
            {
				try
				{
					// The exception object is returned as the wrapped args hold it and is not
					// rewrapped. The catch below covers only exceptions thrown while reading the
					// property.
					return this.ConversionFinishedEventArgsInstance.ExceptionDetails;
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        public ConversionResult Result
        {
            get // Property getter
            {
				try
				{
					// ToBridge runs inside the try, so an SdkException from the conversion is
					// translated like one from the read.
					return this.ConversionFinishedEventArgsInstance.Result.ToBridge();
				}
				catch (Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
            }
        }
        
        internal ConversionFinishedEventArgs()
        {
        }
        
        internal ConversionFinishedEventArgs(Lantedor.Sdk.Media.Export.ConversionFinishedEventArgs instance)
        {
            this.ConversionFinishedEventArgsInstance = instance;
        }
        
        /// <summary>
        /// Destructor
        /// </summary>
        ~ConversionFinishedEventArgs()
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
            // Idempotent, and both the disposing and finalizing paths only release the reference.
            if (!this.m_disposed)
            {
                this.ConversionFinishedEventArgsInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
