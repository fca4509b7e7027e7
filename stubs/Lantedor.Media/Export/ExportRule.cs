// Stub (maker's library): the limits and capabilities of one export format.
using System;
using Lantedor.Media.Enums;

namespace Lantedor.Media.Export
{
    public class ExportRule
    {
        public DateTime EarliestExportDate { get; set; }

        public DateTime LatestExportDate { get; set; }

        public int MaximumExportTime { get; set; }

        public int MinimumExportTime { get; set; }

        public ExporterCapabilities Capabilities { get; set; }
    }
}
