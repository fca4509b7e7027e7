using Lantedor.Media.Export;
using System;
using System.Collections.Generic;

namespace Lantedor.MediaExtensions.Omnicast.OutOfProcessComponents
{
    /// <summary>
    /// Exporter contract implemented inside the out-of-process service; results come back through
    /// its events.
    /// </summary>
    public interface IOmnicastExporter
    {
        /// <summary>
        /// Event triggered when the statistics are received
        /// </summary>
        event EventHandler<ExportStatisticsEventArgs> StatisticsReceived;

        #region Events

        /// <summary>
        /// Occurs when the export has ended
        /// </summary>
        event EventHandler<ExportEndedEventArgs> ExportEnded;

        /// <summary>
        /// Occurs when the export has started
        /// </summary>
        event EventHandler<ExportStartedEventArgs> ExportStarted;
        #endregion
        #region Properties
        /// <summary>
        /// Paths of the files the export produced.
        /// </summary>
        List<string> ExportFileList { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Returns before the export is done; completion is signalled through ExportEnded.
        /// </summary>
        void BeginExport(DateTime startTime, DateTime endTime, string filePath, bool includeWatermark, ExportFormat format);

        /// <summary>
        /// When deleteExportFiles is true, files already written are removed as well.
        /// </summary>
        void CancelExport(bool deleteExportFiles);

        void Initialize(string streamId, string friendlyName);

        void Initialize(string streamId, string networkAdapterBinding, string friendlyName);
        #endregion
    }
}
