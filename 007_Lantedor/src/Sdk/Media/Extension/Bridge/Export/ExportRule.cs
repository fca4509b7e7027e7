using System;

namespace Lantedor.Sdk.Media.Extension.Bridge.Export
{
    /// <summary>
    /// Export rule wrapper that forwards each property to the internal ExportRule. It rethrows the
    /// internal SdkException as the bridge SdkException and lets other exceptions through
    /// unchanged.
    /// </summary>
    public class ExportRule : IDisposable
    {
        #region Dispose pattern variables

        private bool m_disposed;

        #endregion

        #region Properties

        /// <summary>
        /// Exported Rule Instance.
        /// </summary>
        protected internal Media.Extension.Export.ExportRule ExportRuleInstance { get; protected set; }

        /// <summary>
        /// Gets or set the capabilities that are required for a rule in order to export correctly.
        /// </summary>
        public ExportExtensionCapabilities Capabilities
        {
            get
            {
                try
                {
                    // The conversion runs inside the try block, so a failure in ToBridge is also
                    // translated to the bridge exception type.
                    return ExportRuleInstance.Capabilities.ToBridge();
                }
                catch(Sdk.SdkException ex)
                {
                    throw new Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    // The conversion of value runs inside the try block. A rejection by the
                    // conversion or by the internal setter therefore surfaces as the bridge
                    // SdkException.
                    ExportRuleInstance.Capabilities = value.ToInternal();
                }
                catch(Sdk.SdkException ex)
                {
                    throw new Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// The earliest export date past wich an export with this rule is not allowed.
        /// </summary>
        public DateTime EarliestExportDate
        {
            get
            {
                try
                {
                    // Returned as stored, with no DateTime.Kind conversion. This layer does not
                    // check that EarliestExportDate is not after LatestExportDate.
                    return ExportRuleInstance.EarliestExportDate ;
                }
                catch(Sdk.SdkException ex)
                {
                    throw new Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    // Passed through unchanged; any validation belongs to the internal rule, and
                    // its SdkException is rewrapped.
                    ExportRuleInstance.EarliestExportDate = value;
                }
                catch(Sdk.SdkException ex)
                {
                    throw new Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// The latest export date past wich an export with this rule is not allowed.
        /// </summary>
        public DateTime LatestExportDate
        {
            get
            {
                try
                {
                    return ExportRuleInstance.LatestExportDate ;
                }
                catch(Sdk.SdkException ex)
                {
                    throw new Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    // Stored without comparing to EarliestExportDate, so the order in which the
                    // two dates are set does not matter in this layer.
                    ExportRuleInstance.LatestExportDate = value;
                }
                catch(Sdk.SdkException ex)
                {
                    throw new Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum allowed time interval to export.
        /// </summary>
        public int MaximumExportTime
        {
            get
            {
                try
                {
                    // The unit of this value is not defined in this layer; the int is passed
                    // through as is.
                    return ExportRuleInstance.MaximumExportTime;
                }
                catch(Sdk.SdkException ex)
                {
                    throw new Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    // There is no range check and no comparison with MinimumExportTime here. Zero
                    // or negative values reach the internal rule unchanged.
                    ExportRuleInstance.MaximumExportTime = value;
                }
                catch(Sdk.SdkException ex)
                {
                    throw new Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum required time interval to export.
        /// </summary>
        public int MinimumExportTime
        {
            get
            {
                try
                {
                    return ExportRuleInstance.MinimumExportTime;
                }
                catch(Sdk.SdkException ex)
                {
                    throw new Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    // MinimumExportTime is not compared with MaximumExportTime in this layer; any
                    // rejection is the internal rule's SdkException, rewrapped.
                    ExportRuleInstance.MinimumExportTime = value;
                }
                catch(Sdk.SdkException ex)
                {
                    throw new Sdk.Bridge.SdkException(ex);
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Internal Constructor.
        /// </summary>
        internal ExportRule(Media.Extension.Export.ExportRule instance)
        {
            // Stored as given with no null check; every property then depends on this instance
            // being non-null.
            ExportRuleInstance = instance;
        }

        /// <summary>
        /// Constructor used in the Export Extension initialization.
        /// </summary>
        public ExportRule() : this(new Media.Extension.Export.ExportRule())
        {

        }
        #endregion

        #region Dispose pattern

        /// <summary>
        /// Destructor.
        /// </summary>
        ~ExportRule()
        {
            // Only the managed reference is cleared, so the finalizer and Dispose(true) do the
            // same work.
            Dispose(false);
        }

        /// <summary>
        /// Performs the tasks associated with freeing, releasing, or resetting the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs the tasks associated with freeing, releasing, or resetting the object. Can be overriden in derived classes.
        /// </summary>
        /// <param name="disposing">If set to true, the method is called explicitely or implicitly. If set to false, the method is called by the garbage collector.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                // This drops the reference without disposing the internal rule. Later property
                // access throws an unwrapped NullReferenceException.
                ExportRuleInstance = null;
                m_disposed = true;
            }
        }

        #endregion
    }
}
