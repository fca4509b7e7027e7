/*
 * Wraps an out-of-process exporter from ExternalOmnicastControlsFactory behind the IExporterEngine
 * contract. Begin, cancel and initialize calls are passed on to that exporter, and its started,
 * ended and statistics events are raised again as this engine's own. The constructor binds an
 * exporter. Initialize must then run before BeginExport so the exporter has the stream, adapter
 * and name. An m_isExporting flag decides whether a lost service domain ends the current export
 * with an application error, after a new exporter is bound and initialized. Dispose unhooks every
 * handler and releases the service.
 */
using System;
using System.Collections.Generic;
using Lantedor.Media.Export;
using Lantedor.Media.Engines.Exporter;
using Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents;
using System.Windows.Threading;
using Lantedor.Media;
using Lantedor.Media.Enums;

namespace Lantedor.Media.Extensions.Omnicast.Engine
{
    internal class OmnicastExporterEngine : IExporterEngine
    {
        private bool m_isDisposed;

        /// <summary>
        /// Null once CleanExporter has run, so every member except Dispose needs a bound exporter.
        /// </summary>
        private IOmnicastExporter m_omnicastExporter;

        /// <summary>
        /// Filled by GetExporter and handed back to ReleaseService when the exporter is cleaned.
        /// </summary>
        private string m_serviceId;

        /// <summary>
        /// Kept so OnServiceDomainLost can initialize a replacement exporter with the same
        /// settings.
        /// </summary>
        private IExportConfiguration m_exportConfiguration;

        private Dictionary<ExportFormat, ExportRule> m_exportRules;

        public Dictionary<ExportFormat, ExportRule> ExportRules
        {
            get
            {
                // Built on first access and then reused; Native is the only format offered, and it
                // has the time-range processor capability.
                if (m_exportRules == null)
                {
                    ExportRule rule = new ExportRule();
                    rule.Capabilities = ExporterCapabilities.FromTimeRangeProcessor;

                    m_exportRules = new Dictionary<ExportFormat, ExportRule>()
                    {
                        { ExportFormat.Native, rule }
                    };

                }

                return m_exportRules;
            }
        }

        public List<string> ExportFileList
        {
            get { return m_omnicastExporter.ExportFileList; }
        }

        public event EventHandler<ExportEndedEventArgs> ExportEnded;

        public event EventHandler<ExportStartedEventArgs> ExportStarted;

        public event EventHandler<ExportStatisticsEventArgs> StatisticsReceived;

        public OmnicastExporterEngine()
        {
            BindExporter();
        }

        #region IDisposable Implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Repeat calls do nothing; only the disposing path releases the exporter.
            if (!m_isDisposed)
            {
                if (disposing)
                    CleanExporter();
                m_isDisposed = true;
            }
        }

        #endregion

        #region Handlers

        private void OnExportEnded(object sender, ExportEndedEventArgs e)
        {
            // Cleared before subscribers are notified, so they already see the engine as idle.
            m_isExporting = false;

            // The delegate is copied so an unsubscription between the null check and the call
            // cannot leave a null handler.
            var handler = ExportEnded;
            if (handler != null)
                handler(sender, e);
        }

        private void OnExportStarted(object sender, ExportStartedEventArgs e)
        {
            m_isExporting = true;

            var handler = ExportStarted;
            if (handler != null)
                handler(sender, e);
        }

        private void OnStatisticsReceived(object sender, ExportStatisticsEventArgs e)
        {
            var handler = StatisticsReceived;
            if (handler != null)
                handler(sender, e);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Set by BeginExport or a started event, and cleared by CancelExport or an ended event;
        /// only OnServiceDomainLost reads it.
        /// </summary>
        private bool m_isExporting;

        public void BeginExport(DateTimeRange range, string filePath, bool includeWatermark, ExportFormat format)
        {
            // Set before the exporter is called, so a domain loss during the start is still
            // reported as a failed export.
            m_isExporting = true;

            m_omnicastExporter.BeginExport(range.StartTime, range.EndTime, filePath, includeWatermark, format);
        }

        public void CancelExport(bool deleteExportFiles)
        {
            m_isExporting = false;
            
            m_omnicastExporter.CancelExport(deleteExportFiles);
        }

        public void ConfigureAdditionalParameter(string name, object value)
        {

        }

        public void Initialize(IExportConfiguration exportConfiguration)
        {
            m_exportConfiguration = exportConfiguration;
            // The adapter binding is passed in its string form.
            m_omnicastExporter.Initialize(exportConfiguration.StreamId, exportConfiguration.NetworkAdapterBinding.ToString(),
                exportConfiguration.FriendlyName);
        }
        #endregion

        #region Helpers

        private void BindExporter()
        {
            // Releases any earlier exporter first, so a rebind from OnServiceDomainLost leaves no
            // stale subscriptions or held service.
            CleanExporter();

            ExternalOmnicastControlsFactory.CurrentServiceDomainLost += OnServiceDomainLost;
            m_omnicastExporter = ExternalOmnicastControlsFactory.GetExporter(out m_serviceId);
            m_omnicastExporter.ExportEnded += OnExportEnded;
            m_omnicastExporter.ExportStarted += OnExportStarted;
            m_omnicastExporter.StatisticsReceived += OnStatisticsReceived;
        }
   
        private void OnServiceDomainLost(object sender, EventArgs e)
        {
            // When no export is running, the loss is ignored and the current exporter stays bound.
            if (m_isExporting)
            {
                // The lost exporter is unhooked and released before the error ending below, so it
                // can raise no further events; a new one, initialized like it, serves a retry.
                BindExporter();
                Initialize(m_exportConfiguration);

                // Sent with this engine as sender; it also clears m_isExporting for the retry.
                OnExportEnded(this, new ExportEndedEventArgs(ExportResult.ApplicationError, "The export could not be done. Please retry again."));
            }
        }

        private void CleanExporter()
        {
            if (m_omnicastExporter != null)
            {
                // The factory handler is removed here because BindExporter adds it again; without
                // this, each rebind would stack another handler.
                ExternalOmnicastControlsFactory.CurrentServiceDomainLost -= OnServiceDomainLost;
                m_omnicastExporter.ExportEnded -= OnExportEnded;
                m_omnicastExporter.ExportStarted -= OnExportStarted;
                m_omnicastExporter.StatisticsReceived -= OnStatisticsReceived;
                ExternalOmnicastControlsFactory.ReleaseService(m_serviceId);
                m_omnicastExporter = null;
            }
        }

        #endregion
    }
}
