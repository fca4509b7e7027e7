using Lantedor.Sdk.Media.Export;
using System;

namespace Lantedor.Sdk.Media.Bridge.Export
{
    /// <summary>
    /// This class provides information about the start of an export.
    /// </summary>
    public class ExportStartedEventArgs : System.EventArgs, System.IDisposable
    {

        /// <summary>
        /// Guards against clearing the instance twice when Dispose is called repeatedly.
        /// </summary>
        private bool m_disposed;

        #region SecurityCenter Objects

        /// <summary>
        /// Gets the instance of SecurityCenter ExportStartedEventArgs object.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Export.ExportStartedEventArgs ExportStartedEventArgsInstance
        {
            // Null after the internal parameterless constructor and after Dispose. Reading
            // CompleteExportFilePath in either state throws NullReferenceException, which is not
            // wrapped.
            get; protected set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the full path of the exported file.
        /// </summary>
        public string CompleteExportFilePath
        {
            get
            {
                try
                {
                    // Returned as the SDK object holds it. This layer does not combine it with
                    // ExportParameters.FilePath or check it.
                    return ExportStartedEventArgsInstance.CompleteExportFilePath;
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
        /// Initializes a new instance of the <see cref="ExportStartedEventArgs" /> class.
        /// </summary>
        internal ExportStartedEventArgs()
        {
        }

        /// <summary>
        /// Constructs the instance with specified  instance.
        /// </summary>
        /// <param name="instance">Instance of Lantedor.Sdk.Media.Export.ExportStartedEventArgs within the SecurityCenter object model.</param>
        internal ExportStartedEventArgs(Lantedor.Sdk.Media.Export.ExportStartedEventArgs instance)
        {
            // The public constructor passes its path unchanged into a new SDK object and then
            // stores that object here.
            ExportStartedEventArgsInstance = instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportStartedEventArgs" /> class.
        /// Initializes the <see cref="ExportStartedEventArgs" /> class.
        /// </summary>
        /// <param name="completeExportFilePath">The full path of the exported file.</param>
        public ExportStartedEventArgs(string completeExportFilePath)
            : this(new Lantedor.Sdk.Media.Export.ExportStartedEventArgs(completeExportFilePath))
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
        ~ExportStartedEventArgs()
        {
            // Only drops a reference, so it is harmless on the finalizer thread.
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
            // The finalizer would repeat work Dispose(true) has already done.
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

                // The SDK event args are released, not disposed.
                ExportStartedEventArgsInstance = null;

                m_disposed = true;
            }
        }

        #endregion

    }

}
