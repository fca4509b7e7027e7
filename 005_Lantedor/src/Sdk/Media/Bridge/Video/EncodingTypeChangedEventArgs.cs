using System;
using Lantedor.Sdk.Media;

namespace Lantedor.Sdk.Media.Bridge.Video
{

    /// <summary>
    /// Event triggered when the encoding type of the stream changes.
    /// </summary>
    public class EncodingTypeChangedEventArgs : System.EventArgs, System.IDisposable
    {

        /// <summary>
        /// Set once by Dispose(bool), so a second Dispose, or the finalizer after an explicit
        /// Dispose, does nothing further.
        /// </summary>
        private bool m_disposed;

        #region SecurityCenter Objects

        /// <summary>
        /// Gets the instance of SecurityCenter EncodingTypeChangedEventArgs object.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Video.EncodingTypeChangedEventArgs EncodingTypeChangedEventArgsInstance
        {
            // Null after the parameterless constructor and again after Dispose. The properties
            // read it without a check, so in either state they throw NullReferenceException, which
            // the SdkException catch does not convert.
            get; protected set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the encoding type.
        /// </summary>
        public EncodingType EncodingType
        {
            get
            {
                try
                {
                    // The SDK value is converted to the layer's EncodingType on every read.
                    // Nothing is cached.
                    return EncodingTypeChangedEventArgsInstance.EncodingType.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    // Only SdkException is rewrapped into the layer's own type. Any other
                    // exception passes through unchanged.
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EncodingTypeChangedEventArgs" /> class.
        /// </summary>
        internal EncodingTypeChangedEventArgs()
        {
        }

        /// <summary>
        /// Constructs the instance with specified  instance.
        /// </summary>
        /// <param name="instance">Instance of Lantedor.Sdk.Media.Video.EncodingTypeChangedEventArgs within the SecurityCenter object model.</param>
        internal EncodingTypeChangedEventArgs(Lantedor.Sdk.Media.Video.EncodingTypeChangedEventArgs instance)
        {
            EncodingTypeChangedEventArgsInstance = instance;
        }

        /// <summary>
        /// Destructor class.
        /// </summary>
        /// <remarks>
        /// The destructor is automatically called by .NET framework Garbage Collector
        /// <bold> This should not be called to dispose of an instance of the class. </bold>
        /// Call instead Dispose().
        /// </remarks>
        ~EncodingTypeChangedEventArgs()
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

                // Only the reference is dropped. The SDK object is not disposed here, and the
                // disposing flag changes nothing.
                EncodingTypeChangedEventArgsInstance = null;

                m_disposed = true;
            }
        }

        #endregion

    }
}
