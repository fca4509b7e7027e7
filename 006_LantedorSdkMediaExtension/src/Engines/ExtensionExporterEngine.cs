/*
 * Adapts an SDK export extension to the media exporter engine interface. The constructor asks the
 * extension for its rules for each export format and keeps both the translated rules and the raw
 * capability flags. Initialize builds an SDK Engine from the configuration's proxy and hands it to
 * the extension, and BeginExport then starts an asynchronous export. Paths reported through the
 * extension's ExportingNewFile event, or the target path for non-progressive formats, collect in a
 * pending list. OnExportCompleted moves that list into ExportFileList before raising ExportEnded.
 * The extension's events are subscribed in InitializeEngine and AttachExtension and removed in
 * DetachExtension.
 */
namespace Lantedor.Sdk.Media.Extension.Engines
{
    using Lantedor.Media.Engines.Exporter;
    using Lantedor.Media.Enums;
    using Lantedor.Media.Export;
    using Lantedor.Media.MediaExtensions;
    using Lantedor.ServiceModel;
    using Lantedor.Sdk.Media.Extension.Export;
    using Lantedor.Sdk.Media.Extension.Sequences;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using System;
    using System.Collections.Generic;
    using ExportRule = Lantedor.Media.Export.ExportRule;
    using ExportExtensionCapabilities = Lantedor.Media.Export.ExportExtensionCapabilities;
    using DateTimeRange = Lantedor.Media.DateTimeRange;

    /// <summary>
    /// Export engine for extensions.
    /// </summary>
    internal class ExtensionExporterEngine : ExtensionEngineBase<IExportExtension>, IExporterEngine
    {
        #region Fields

        /// <summary>
        /// Paths announced during the running export; they reach ExportFileList only in
        /// OnExportCompleted.
        /// </summary>
        readonly List<string> m_currentlyExportingList = new List<string>();
        /// <summary>
        /// Raw capability flags per format, filled in the constructor; a format whose rule came
        /// back null holds None, so Can reports nothing for it.
        /// </summary>
        readonly Dictionary<ExportFormat, ExportExtensionCapabilities> m_extensionCapabilies = new Dictionary<ExportFormat, ExportExtensionCapabilities>();
        /// <summary>
        /// Created by Initialize, disposed when Initialize runs again and in OnDispose.
        /// </summary>
        Engine m_sdkEngine;

        #endregion

        #region Properties

        /// <summary>
        /// One entry per ExportFormat value; a format without an extension rule gets a default
        /// ExportRule with nothing copied into it.
        /// </summary>
        public Dictionary<ExportFormat, ExportRule> ExportRules { get; private set; }

        /// <summary>
        /// Files of the last finished export; BeginExport empties it.
        /// </summary>
        public List<string> ExportFileList { get; private set; }

        #endregion

        #region IExporterEngine

        public event EventHandler<Lantedor.Media.Export.ExportEndedEventArgs> ExportEnded;

        public event EventHandler<Lantedor.Media.Export.ExportStartedEventArgs> ExportStarted;

        public event EventHandler<Lantedor.Media.Export.ExportStatisticsEventArgs> StatisticsReceived;

        /// <summary>
        /// Every name and value passed here is ignored.
        /// </summary>
        public void ConfigureAdditionalParameter(string name, object value)
        {
        }

        /// <summary>
        /// A null Proxy throws ArgumentException before any state changes; a repeated call replaces
        /// the previous Engine with a new one.
        /// </summary>
        public void Initialize(IExportConfiguration configuration)
        {
            var datastoreProxy = configuration.Proxy;
            if (datastoreProxy == null)
            {
                throw new ArgumentException("IExportConfiguration.Proxy cannot be null");
            }

            // Without this, reinitializing would drop the old Engine without disposing it.
            if (m_sdkEngine != null)
            {
                m_sdkEngine.Dispose();
            }

            m_sdkEngine = new Engine(datastoreProxy);
            Extension.Initialize(configuration.StreamId, m_sdkEngine, configuration.NetworkAdapterBinding.ToString());
        }

        #endregion

        public ExtensionExporterEngine(IExportExtension extension, ExtensionSession session)
            : base(extension, session)
        {
            ExportFileList = new List<string>();
            ExportRules = new Dictionary<ExportFormat, ExportRule>();

            // Each enum value is converted to the SDK format to query the extension, while the
            // loop value keys both dictionaries.
            foreach (ExportFormat externalFormat in Enum.GetValues(typeof(ExportFormat)))
            {
                var internalFormat = EnumerationConverter<Sdk.Media.Export.ExportFormat>.ConvertToExternal(externalFormat);
                var rule = Extension.GetExportRules(internalFormat);

                var exportRule = new ExportRule();
                var capabilities = ExportExtensionCapabilities.None;

                // A null rule leaves the default ExportRule and None capabilities.
                if (rule != null)
                {
                    exportRule.EarliestExportDate = rule.EarliestExportDate;
                    exportRule.LatestExportDate = rule.LatestExportDate;
                    exportRule.MaximumExportTime = rule.MaximumExportTime;
                    exportRule.MinimumExportTime = rule.MinimumExportTime;
                    // The flags are kept twice: raw in m_extensionCapabilies for Can, and
                    // converted to ExporterCapabilities inside the rule.
                    capabilities = EnumerationConverter<ExportExtensionCapabilities>.ConvertToInternal(rule.Capabilities);
                    exportRule.Capabilities = ExtensionCapabilityConverter.Convert<ExporterCapabilities>(capabilities);
                }

                ExportRules.Add(externalFormat, exportRule);
                m_extensionCapabilies.Add(externalFormat, capabilities);
            }
        }

        #region ExtensionEngineBase Members

        /// <summary>
        /// Setting the field to null lets later calls skip the dispose.
        /// </summary>
        protected override void OnDispose()
        {
            if (m_sdkEngine != null)
            {
                m_sdkEngine.Dispose();
            }
            m_sdkEngine = null;
        }

        /// <summary>
        /// Callback given to Extension.BeginExport; if Extension is already null, it returns
        /// without moving pending files or raising ExportEnded.
        /// </summary>
        void OnExportCompleted(IAsyncResult ar)
        {
            if (Extension == null)
            {
                return;
            }

            Lantedor.Media.Export.ExportEndedEventArgs args;
            try
            {
                var exportCompleted = Extension.EndExport(ar);
                // EndExport returning true maps to Success and false to Failure.
                var result = exportCompleted ? Lantedor.Media.Export.ExportResult.Success : Lantedor.Media.Export.ExportResult.Failure;
                args = new Lantedor.Media.Export.ExportEndedEventArgs(result);
            }
            catch (Lantedor.Media.Export.ExportException e)
            {
                // An ExportException keeps its own Result and carries the inner exception when one
                // exists, otherwise its message.
                args = e.InnerException != null
                           ? new Lantedor.Media.Export.ExportEndedEventArgs(e.Result, e.InnerException)
                           : new Lantedor.Media.Export.ExportEndedEventArgs(e.Result, e.Message);
            }
            catch (Exception e)
            {
                // Any other exception ends the export with Unknown and keeps the exception.
                args = new Lantedor.Media.Export.ExportEndedEventArgs(Lantedor.Media.Export.ExportResult.Unknown, e);
            }

            // Pending files move into ExportFileList whatever the result, failures included.
            ExportFileList.AddRange(m_currentlyExportingList);
            m_currentlyExportingList.Clear();

            // Copying the delegate first means a handler removed after the null check cannot cause
            // a null call.
            var handler = ExportEnded;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Each file the extension starts writing is recorded and announced through the same path
        /// as non-progressive exports.
        /// </summary>
        void OnExportingNewFile(object sender, Lantedor.Sdk.Media.Export.ExportStartedEventArgs exportStartedEventArgs)
        {
            InvokeExportStarted(exportStartedEventArgs.CompleteExportFilePath);
        }

        void OnStatisticsReceived(object sender, Lantedor.Sdk.Media.Export.ExportStatisticsEventArgs exportStatisticsEventArgs)
        {
            var tmp = StatisticsReceived;
            if (tmp != null)
            {
                // ToInternal converts the SDK statistics arguments into the engine's own type.
                tmp(this, exportStatisticsEventArgs.ToInternal());
            }
        }

        #endregion

        /// <summary>
        /// Calling this twice without DetachExtension subscribes each handler twice.
        /// </summary>
        public override void AttachExtension()
        {
            Extension.ExportingNewFile += OnExportingNewFile;
            Extension.StatisticsReceived += OnStatisticsReceived;
        }

        /// <summary>
        /// Both lists are cleared first, so files of the previous export are discarded when a new
        /// one begins.
        /// </summary>
        public void BeginExport(DateTimeRange range, string filePath, bool includeWatermark, ExportFormat format)
        {
            m_currentlyExportingList.Clear();
            ExportFileList.Clear();
            var parameters = new Lantedor.Media.Export.ExportParameters
                             {
                                 StartTime = range.StartTime,
                                 EndTime = range.EndTime,
                                 IncludeWatermarking = includeWatermark,
                                 Format = format,
                                 FilePath = filePath
                             };
            // OnExportCompleted runs when the extension finishes; no state object is passed.
            Extension.BeginExport(new Sdk.Media.Export.ExportParameters(parameters), OnExportCompleted, null);

            // If exports are not progressive, notify the user when the export is started.
            // Tell the user when the service is generating the file
            if (!Can(format, ExportExtensionCapabilities.Progressive))
            {
                // The requested path is recorded and announced right after the export starts.
                InvokeExportStarted(filePath);
            }
        }

        public void CancelExport(bool deleteExportedFiles)
        {
            // With no Extension there is nothing to cancel and the call does nothing.
            if (Extension != null)
            {
                try
                {
                    // ServiceNotFoundException is swallowed and ExportException is only traced;
                    // any other exception reaches the caller.
                    Extension.CancelExport(deleteExportedFiles);
                }
                catch (ServiceNotFoundException)
                {
                    // ExportCancellation failed because the service was not found...which probably means it already crashed.
                }
                catch (Lantedor.Media.Export.ExportException e)
                {
                    Logger.TraceInformation(e, "Cancellation of the export resulted in an error.");
                }
            }
        }

        public override void DetachExtension()
        {
            // Removes the handlers added in AttachExtension.
            Extension.ExportingNewFile -= OnExportingNewFile;
            Extension.StatisticsReceived -= OnStatisticsReceived;
        }

        public override void InitializeEngine()
        {
            // Initializing only wires the extension events; the SDK Engine comes from Initialize.
            AttachExtension();
        }

        /// <summary>
        /// Returns false once Extension is null; otherwise every requested bit must be set, so if a
        /// format's flags hold only Progressive, asking for Progressive gives true, but Progressive
        /// combined with any other flag gives false.
        /// </summary>
        private bool Can(ExportFormat format, ExportExtensionCapabilities capability)
        {
            if (Extension == null)
            {
                return false;
            }

            return (m_extensionCapabilies[format] & capability) == capability;
        }

        void InvokeExportStarted(string fileNameBeingExported)
        {
            // The path is recorded before handlers run, so it is part of ExportFileList once the
            // export ends.
            m_currentlyExportingList.Add(fileNameBeingExported);

            var handler = ExportStarted;
            if (handler != null)
            {
                handler(this, new Lantedor.Media.Export.ExportStartedEventArgs(fileNameBeingExported));
            }
        }
    }
}
