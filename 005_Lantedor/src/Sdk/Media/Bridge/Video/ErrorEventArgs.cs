using Lantedor.Sdk.Media;
using System;

namespace Lantedor.Sdk.Media.Bridge.Video
{
    /// <summary>
    /// Event triggered when an error occurred.
    /// </summary>
    public class ErrorEventArgs : System.EventArgs, System.IDisposable
    {

        /// <summary>
        /// Makes Dispose idempotent. Later calls leave the already cleared instance alone.
        /// </summary>
        private bool m_disposed;

        #region SecurityCenter Objects

        /// <summary>
        /// Gets the instance of SecurityCenter ErrorEventArgs object.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Video.ErrorEventArgs ErrorEventArgsInstance
        {
            // Must be set before Error is read, because the null check below dereferences it
            // outside the try.
            get; protected set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the details of the error.
        /// </summary>
        public ErrorDetails Error
        {
            get
            {
                // A missing SDK error yields null instead of being passed to ToBridge. The check
                // itself still needs ErrorEventArgsInstance to be non-null.
                if (ErrorEventArgsInstance.Error == null)
                {
                    return null;
                }
                else
                {
                    try
                    {
                        // Each read converts again, so repeated reads may not return the same
                        // wrapper object.
                        return ErrorEventArgsInstance.Error.ToBridge();
                    }
                    catch (Lantedor.Sdk.SdkException e)
                    {
                        throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                    }
                }
            }
        }

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorEventArgs" /> class.
        /// </summary>
        internal ErrorEventArgs()
        {
        }

        /// <summary>
        /// Constructs the instance with specified  instance.
        /// </summary>
        /// <param name="instance">Instance of Lantedor.Sdk.Media.Video.ErrorEventArgs within the SecurityCenter object model.</param>
        internal ErrorEventArgs(Lantedor.Sdk.Media.Video.ErrorEventArgs instance)
        {
            // The public constructor converts its ErrorDetails with ToInternal before this
            // assignment runs.
            ErrorEventArgsInstance = instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorEventArgs" /> class.
        /// </summary>
        /// <param name="error">The error's details.</param>
        public ErrorEventArgs(ErrorDetails error)
            : this(new Lantedor.Sdk.Media.Video.ErrorEventArgs(error.ToInternal()))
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
        ~ErrorEventArgs()
        {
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
            // Dispose(true) has already done everything the finalizer would do.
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

                // After this, reading Error throws NullReferenceException from the null check.
                ErrorEventArgsInstance = null;

                m_disposed = true;
            }
        }

        #endregion

    }
}
