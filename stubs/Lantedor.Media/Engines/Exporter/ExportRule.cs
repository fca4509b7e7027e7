// Stub (maker's library): what an export engine can do for one export format.
using Lantedor.Media.Export;

namespace Lantedor.Media.Engines.Exporter
{
    public class ExportRule
    {
        public ExporterCapabilities Capabilities { get; set; }
    }
}
