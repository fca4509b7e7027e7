using Lantedor.Sdk.Media.Export;
using System;

namespace Lantedor.Sdk.Media.Bridge.Export
{
    /// <summary>
    /// This class provides information about the end of an export.
    /// </summary>
    public class ExportEndedEventArgs : System.EventArgs, System.IDisposable
    {

        /// <summary>
        /// Prevents a second pass through Dispose(bool) after an explicit Dispose.
        /// </summary>
        private bool m_disposed;

        #region SecurityCenter Objects

        /// <summary>
        /// Gets the instance of SecurityCenter ExportEndedEventArgs object.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Export.ExportEndedEventArgs ExportEndedEventArgsInstance
        {
            // Only the internal constructor that takes an instance sets this. The parameterless
            // one leaves every property unusable until a derived class assigns it.
            get; protected set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the description of the error which occurred during the export (if any).
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                try
                {
                    // Passed through unchanged. This layer does not derive it from
                    // ExceptionDetails.
                    return ExportEndedEventArgsInstance.ErrorMessage;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets the exception details (if any).
        /// </summary>
        public Exception ExceptionDetails
        {
            get
            {
                try
                {
                    // The SDK's exception object is returned as it is and is not turned into the
                    // layer's SdkException. Only an SdkException thrown while reading the property
                    // is rewrapped.
                    return ExportEndedEventArgsInstance.ExceptionDetails;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets the handle to the export manager.
        /// </summary>
        public ExportResults Results
        {
            get
            {
                try
                {
                    // No null check precedes ToBridge here, so callers get whatever the conversion
                    // does with a null Results.
                    return ExportEndedEventArgsInstance.Results.ToBridge();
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
        /// Initializes a new instance of the <see cref="ExportEndedEventArgs" /> class.
        /// </summary>
        internal ExportEndedEventArgs()
        {
        }

        /// <summary>
        /// Constructs the instance with specified  instance.
        /// </summary>
        /// <param name="instance">Instance of Lantedor.Sdk.Media.Export.ExportEndedEventArgs within the SecurityCenter object model.</param>
        internal ExportEndedEventArgs(Lantedor.Sdk.Media.Export.ExportEndedEventArgs instance)
        {
            ExportEndedEventArgsInstance = instance;
        }
        /// <summary>
        /// Destructor class.
        /// </summary>
        /// <remarks>
        /// The destructor is automatically called by .NET framework Garbage Collector
        /// <bold> This should not be called to dispose of an instance of the class. </bold>
        /// Call instead Dispose().
        /// </remarks>
        ~ExportEndedEventArgs()
        {
            // Only clears a reference, so it is harmless on the finalizer thread.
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
                // The wrapped SDK event args are released but not disposed.
                ExportEndedEventArgsInstance = null;

                m_disposed = true;
            }
        }

        #endregion

    }

}
