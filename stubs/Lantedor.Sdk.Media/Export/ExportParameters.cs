// Stub (maker's library): internal media SDK type, what to export and where.
using System;

namespace Lantedor.Sdk.Media.Export
{
    public class ExportParameters
    {
        public ExportParameters()
        {
        }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public ExportFormat Format { get; set; }
        public bool IncludeWatermarking { get; set; }
        public string FilePath { get; set; }
    }
}
