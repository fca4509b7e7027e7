/*
 * Runs exports through an exporter obtained from ExternalOmnicastControlsFactory and re-raises
 * that exporter's started, ended and statistics events as its own. The exporter is bound as soon
 * as the engine is built. m_isExporting is set by ExportAsync and the started event and cleared on
 * end or cancel, and it keeps ordinary cleanup from releasing the service mid-export. If the
 * service domain is lost during an export, the engine reports an error end and binds a fresh
 * exporter.
 */
using Lantedor.Media.Events;
using Lantedor.Media.Export;
using Lantedor.MediaExtensions.Omnicast.OutOfProcessComponents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.MediaExtensions.Omnicast.Engine
{
    internal class OmnicastExporterEngine : IExporterEngine
    {
        #region Fields
        /// <summary>
        /// Static, so every engine instance reports the same rule advertising watermark support.
        /// </summary>
        private static readonly ExportRule s_exportRule = new ExportRule { Capabilities = ExporterCapabilities.IncludeWatermarks };
        private bool m_isDisposed;
        private bool m_isExporting;
        private IOmnicastExporter m_omnicastExporter;
        private string m_serviceId;
        private IExportConfiguration m_exportConfiguration;
        #endregion

        #region Constructors
        public OmnicastExporterEngine()
        {
            BindExporter();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Builds a new list on each read, wrapping every string from the exporter in an
        /// ExportFileInfo.
        /// </summary>
        public List<ExportFileInfo> ExportFileList => new List<ExportFileInfo>(m_omnicastExporter.ExportFileList.Select(x => new ExportFileInfo(x)));

        public ExportRule ExportRule
        {
            get { return s_exportRule; }
        }
        #endregion

        #region Public methods
        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!m_isDisposed)
            {
                if (disposing)
                {
                    // Not forced, so nothing is released while an export is running.
                    CleanExporter();
                }

                m_isDisposed = true;
            }
        }
        #endregion

        #region Events
        public event EventHandler<ExportEndedEventArgs> ExportEnded;

        public event EventHandler<ExportStartedEventArgs> ExportStarted;

        public event EventHandler<ExportStatisticsEventArgs> StatisticsReceived;

        private void OnExportEnded(object sender, ExportEndedEventArgs e)
        {
            m_isExporting = false;
            var handler = ExportEnded;
            if (handler != null)
            {
                // The stored configuration is attached only when someone is subscribed; the
                // original sender is passed through.
                e.Configuration = m_exportConfiguration;
                handler(sender, e);
            }
        }

        private void OnExportStarted(object sender, ExportStartedEventArgs e)
        {
            m_isExporting = true;
            var handler = ExportStarted;
            handler?.Invoke(sender, e);
        }

        private void OnServiceDomainLost(object sender, EventArgs e)
        {
            if (m_isExporting) // if there is an export in progress, we need to restart the export engine
            {
                // Forced, because m_isExporting is still true here and would otherwise block the
                // cleanup.
                CleanExporter(true);

                const ExportResult exportResult = ExportResult.ExportError;
                const string errorDetails = "The export could not be done. Please retry again.";
                // Reported with the engine as sender; OnExportEnded also clears m_isExporting.
                OnExportEnded(this, new ExportEndedEventArgs(exportResult, errorDetails));
                // Rebinding subscribes to the new exporter's events and to service loss again.
                BindExporter();
            }
        }

        private void OnStatisticsReceived(object sender, ExportStatisticsEventArgs e)
        {
            var handler = StatisticsReceived;
            handler?.Invoke(sender, e);
        }
        #endregion

        #region Methods
        /// <inheritdoc/>
        public void CancelExport(bool deleteExportFiles)
        {
            // Cleared before the call, so a service loss during cancellation is not treated as an
            // export in progress.
            m_isExporting = false;
            m_omnicastExporter.CancelExport(deleteExportFiles);
        }

        public Task ExportAsync(IExportConfiguration exportConfiguration)
        {
            m_omnicastExporter.Initialize(exportConfiguration.StreamId, exportConfiguration.NetworkAdapterBinding.ToString(), exportConfiguration.FriendlyName);
            m_exportConfiguration = exportConfiguration;
            // Ranges shorter than two seconds are widened from the start: a start of 10:00:00 with
            // an end of 10:00:00.5 gets an end of 10:00:02. This changes the caller's own
            // TimeRange object, and BeginExport below reads the widened values.
            if (m_exportConfiguration.TimeRange.SpanBetweenBoundaries < TimeSpan.FromSeconds(2))
            {
                m_exportConfiguration.TimeRange.EndTime = m_exportConfiguration.TimeRange.StartTime.AddSeconds(2);
            }

            // Set before BeginExport so a service loss while starting is treated as an export in
            // progress.
            m_isExporting = true;
            m_omnicastExporter.BeginExport(exportConfiguration.TimeRange.StartTime, exportConfiguration.TimeRange.EndTime, exportConfiguration.OutputPath, exportConfiguration.IncludeWatermarks, ExportFormat.GSC);
            // The task is already completed; the outcome arrives through ExportEnded.
            return Task.FromResult(true);
        }

        #region Interop methods
        private void BindExporter()
        {
            CleanExporter();
            ExternalOmnicastControlsFactory.CurrentServiceDomainLost += OnServiceDomainLost;
            // The service id is kept so CleanExporter can release this service.
            m_omnicastExporter = ExternalOmnicastControlsFactory.GetExporter(out m_serviceId);
            m_omnicastExporter.ExportEnded += OnExportEnded;
            m_omnicastExporter.ExportStarted += OnExportStarted;
            m_omnicastExporter.StatisticsReceived += OnStatisticsReceived;
        }

        private void CleanExporter(bool forceClean = false)
        {
            if (m_omnicastExporter != null)
            {
                // Without forceClean, an export in progress leaves the exporter, its service and
                // all subscriptions in place.
                if (forceClean || !m_isExporting)
                {
                    ExternalOmnicastControlsFactory.CurrentServiceDomainLost -= OnServiceDomainLost;
                    m_omnicastExporter.ExportEnded -= OnExportEnded;
                    m_omnicastExporter.ExportStarted -= OnExportStarted;
                    m_omnicastExporter.StatisticsReceived -= OnStatisticsReceived;
                    ExternalOmnicastControlsFactory.ReleaseService(m_serviceId);
                    m_omnicastExporter = null;
                }
            }
        }
        #endregion
        #endregion
    }
}
