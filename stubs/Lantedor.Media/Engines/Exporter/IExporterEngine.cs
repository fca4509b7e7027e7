// Stub (maker's library): an exporter engine as the media host drives it: its rules per format, the export, its events.
using System;
using System.Collections.Generic;
using Lantedor.Media.Enums;
using Lantedor.Media.Export;

namespace Lantedor.Media.Engines.Exporter
{
    public interface IExporterEngine : IDisposable
    {
        event EventHandler<ExportEndedEventArgs> ExportEnded;

        event EventHandler<ExportStartedEventArgs> ExportStarted;

        event EventHandler<ExportStatisticsEventArgs> StatisticsReceived;

        Dictionary<ExportFormat, ExportRule> ExportRules { get; }

        List<string> ExportFileList { get; }

        void Initialize(IExportConfiguration configuration);

        void ConfigureAdditionalParameter(string name, object value);

        void BeginExport(DateTimeRange range, string filePath, bool includeWatermark, ExportFormat format);

        void CancelExport(bool deleteExportFiles);
    }
}
