using Lantedor.Sdk.Media.Export;
using System;

namespace Lantedor.Sdk.Media.Bridge.Export
{
    /// <summary>
    /// This class contains the result of the encryption process.
    /// </summary>
    public class FileEncryptionResult : System.IDisposable
    {

        /// <summary>
        /// Keeps Dispose(bool) from running its body a second time.
        /// </summary>
        private bool m_disposed;

        #region SecurityCenter Objects

        /// <summary>
        /// Gets the instance of SecurityCenter FileEncryptionResult object.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Export.FileEncryptionResult FileEncryptionResultInstance
        {
            // Only the internal constructor that takes an instance sets this. Instances built with
            // the parameterless one throw NullReferenceException on every property read.
            get; protected set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the path of the encrypted media file.
        /// </summary>
        public string OutputFile
        {
            get
            {
                try
                {
                    // Returned as the SDK holds it. This layer neither checks that the file exists
                    // nor relates the path to Success.
                    return FileEncryptionResultInstance.OutputFile;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets if the encryption succeeded.
        /// </summary>
        public bool Success
        {
            get
            {
                try
                {
                    // Read straight from the SDK object. Nothing here inspects OutputFile to
                    // decide it.
                    return FileEncryptionResultInstance.Success;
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
        /// Initializes a new instance of the <see cref="FileEncryptionResult" /> class.
        /// </summary>
        internal FileEncryptionResult()
        {
        }

        /// <summary>
        /// Constructs the instance with specified  instance.
        /// </summary>
        /// <param name="instance">Instance of Lantedor.Sdk.Media.Export.FileEncryptionResult within the SecurityCenter object model.</param>
        internal FileEncryptionResult(Lantedor.Sdk.Media.Export.FileEncryptionResult instance)
        {
            // Holds the SDK result until Dispose clears it.
            FileEncryptionResultInstance = instance;
        }
        /// <summary>
        /// Destructor class.
        /// </summary>
        /// <remarks>
        /// The destructor is automatically called by .NET framework Garbage Collector
        /// <bold> This should not be called to dispose of an instance of the class. </bold>
        /// Call instead Dispose().
        /// </remarks>
        ~FileEncryptionResult()
        {
            // Harmless on the finalizer thread because it only clears a reference.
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
                // The SDK result is released, not disposed.
                FileEncryptionResultInstance = null;

                m_disposed = true;
            }
        }

        #endregion

    }
}
