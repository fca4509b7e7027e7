// Stub (maker's library): what to export: the time range, the file, the format and the watermark.
using System;
using Lantedor.Media.Enums;

namespace Lantedor.Media.Export
{
    public class ExportParameters
    {
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public bool IncludeWatermarking { get; set; }

        public ExportFormat Format { get; set; }

        public string FilePath { get; set; }
    }
}
