// Stub (maker's library): the media host API's export engine.
using System;
using System.Collections.Generic;
using Lantedor.Media.Export;

namespace Lantedor.Media.Engines.Exporter
{
    public interface IExporterEngine : IDisposable
    {
        event EventHandler<ExportEndedEventArgs> ExportEnded;
        event EventHandler<ExportStartedEventArgs> ExportStarted;
        event EventHandler<ExportStatisticsEventArgs> StatisticsReceived;
        List<string> ExportFileList { get; }
        Dictionary<ExportFormat, ExportRule> ExportRules { get; }
        void BeginExport(DateTimeRange range, string filePath, bool includeWatermark, ExportFormat format);
        void CancelExport(bool deleteExportFiles);
        void Initialize(IExportConfiguration exportConfiguration);
    }
}
