using Lantedor.Sdk.Media.Export;
using System;

namespace Lantedor.Sdk.Media.Bridge.Export
{
    /// <summary>
    /// This class is used to specify parameters of the export operation.
    /// </summary>
    public class ExportParameters : System.IDisposable
    {

        /// <summary>
        /// Set once, so repeated Dispose calls leave the object unchanged.
        /// </summary>
        private bool m_disposed;

        #region SecurityCenter Objects

        /// <summary>
        /// Gets the instance of SecurityCenter ExportParameters object.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Export.ExportParameters ExportParametersInstance
        {
            // The wrapper keeps no state of its own. Every setter writes straight through to this
            // object, and every getter reads back from it.
            get; protected set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ending time of the export.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                try
                {
                    // The DateTime is passed through unchanged. Its Kind is not adjusted in either
                    // direction.
                    return ExportParametersInstance.EndTime;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    // No check against StartTime is made here. Whether EndTime before StartTime is
                    // rejected depends on the SDK object alone.
                    ExportParametersInstance.EndTime = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets the export format.
        /// </summary>
        public ExportFormat Format
        {
            get
            {
                try
                {
                    // The SDK format is converted on every read and is not cached.
                    return ExportParametersInstance.Format.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    // ToInternal runs inside the try, so an SdkException from the conversion is
                    // rewrapped just like one from the assignment.
                    ExportParametersInstance.Format = value.ToInternal();
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the export should include watermarking.
        /// </summary>
        public bool IncludeWatermarking
        {
            get
            {
                try
                {
                    return ExportParametersInstance.IncludeWatermarking;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    // Written through immediately. Nothing here ties watermarking to the chosen
                    // Format.
                    ExportParametersInstance.IncludeWatermarking = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets the starting time of the export.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                try
                {
                    return ExportParametersInstance.StartTime;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    // As with EndTime, the value is stored as given, with no ordering or Kind
                    // handling in this layer.
                    ExportParametersInstance.StartTime = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets the path of the exported file.
        /// </summary>
        public string FilePath
        {
            get
            {
                try
                {
                    return ExportParametersInstance.FilePath;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    // The path is not validated, normalised or checked for existence here. Null
                    // and empty strings reach the SDK unchanged.
                    ExportParametersInstance.FilePath = value;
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
        /// Initializes a new instance of the <see cref="ExportParameters" /> class.
        /// </summary>
        /// <param name="instance">Instance of Lantedor.Sdk.Media.Export.ExportParameters within the SecurityCenter object model.</param>
        internal ExportParameters(Lantedor.Sdk.Media.Export.ExportParameters instance)
        {
            // The public parameterless constructor creates a fresh SDK ExportParameters and comes
            // through here, so an instance built publicly has a non-null target until Dispose.
            ExportParametersInstance = instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportParameters" /> class.
        /// </summary>
        public ExportParameters() : this(new Lantedor.Sdk.Media.Export.ExportParameters())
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
        ~ExportParameters()
        {
            // Only clears a reference, so running it during finalization is harmless.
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
            // Dispose(true) already cleared the instance, so finalization is skipped.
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
                // After this, setters as well as getters throw NullReferenceException, and values
                // written earlier can no longer be read back.
                ExportParametersInstance = null;

                m_disposed = true;
            }
        }

        #endregion

    }

}
