using System;
using System.Windows;
using Lantedor.Sdk;
using Lantedor.Sdk.Bridge;
using Lantedor.Sdk.Media.Video;

namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// This class contains the details of a video error.
    /// </summary>
    public class ErrorDetails : System.IDisposable
    {

        /// <summary>
        /// Guards Dispose(bool), so clearing the instance runs at most once.
        /// </summary>
        private bool m_disposed;

        #region SecurityCenter Objects

        /// <summary>
        /// Gets the instance of SecurityCenter ErrorDetails object.
        /// </summary>
        protected internal Lantedor.Sdk.Media.ErrorDetails ErrorDetailsInstance
        {
            // Null after the internal parameterless constructor and after Dispose. Reading Code or
            // Details in that state throws NullReferenceException rather than the wrapped
            // SdkException.
            get; protected set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the error code.
        /// </summary>
        public ErrorCode Code
        {
            get
            {
                try
                {
                    // The conversion sits inside the try, so an SdkException raised by reading the
                    // code or by converting it is rewrapped.
                    return ErrorDetailsInstance.Code.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets more details about the error.
        /// </summary>
        public string Details
        {
            get
            {
                try
                {
                    // Returned exactly as the SDK object holds it. No default is substituted for
                    // null or empty text.
                    return ErrorDetailsInstance.Details;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorDetails" /> class.
        /// </summary>
        internal ErrorDetails()
        {
        }

        /// <summary>
        /// Constructs the instance with specified  instance.
        /// </summary>
        /// <param name="instance">Instance of Lantedor.Sdk.Media.ErrorDetails within the SecurityCenter object model.</param>
        internal ErrorDetails(Lantedor.Sdk.Media.ErrorDetails instance)
        {
            // The public constructor also ends here, after it has built the SDK object from the
            // converted code and the given details.
            ErrorDetailsInstance = instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorDetails" /> class.
        /// </summary>
        /// <param name="code">Gets the video error code.</param>
        /// <param name="details">Gets the error details.</param>
        public ErrorDetails(ErrorCode code, string details)
            : this(new Lantedor.Sdk.Media.ErrorDetails(code.ToInternal(), details))
        {
        }
        /// <summary>
        /// Destructor class.
        /// </summary>
        /// <remarks>
        /// The destructor is automatically called by .NET framework Garbage Collector
        /// <bold> This should not be called to dispose of an instance of the class. </bold>
        /// Call instead Dispose().
        /// </remarks>
        ~ErrorDetails()
        {
            // Runs on the finalizer thread. It only clears a reference, so it touches no other
            // object.
            Dispose(false);
        }

        #endregion

        #region Destructuring Methods

        /// <summary>
        /// Releases all resources used by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer would have nothing left to do, so it is
            // skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases all unmanaged resources used by this instance of Bridge class and optionally
        /// <param name="disposing">TRUE to relase all resources, unmanaged and managed or FALSE to release unmanaged resources</param>
        /// <remark> If disposing is false, only the resources unman</remark>
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                // The SDK ErrorDetails is not disposed, only released from this wrapper.
                ErrorDetailsInstance = null;

                m_disposed = true;
            }
        }

        #endregion

    }

}
