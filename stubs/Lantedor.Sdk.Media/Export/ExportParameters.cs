// Stub (maker's library): internal media SDK type, what to export and where.
using System;

namespace Lantedor.Sdk.Media.Export
{
    public class ExportParameters
    {
        public ExportParameters()
        {
        }

        /// <summary>The media host's export parameters, as the SDK takes them.</summary>
        public ExportParameters(Lantedor.Media.Export.ExportParameters parameters)
        {
            StartTime = parameters.StartTime;
            EndTime = parameters.EndTime;
            Format = EnumerationConverter<ExportFormat>.ConvertToExternal(parameters.Format);
            IncludeWatermarking = parameters.IncludeWatermarking;
            FilePath = parameters.FilePath;
        }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public ExportFormat Format { get; set; }
        public bool IncludeWatermarking { get; set; }
        public string FilePath { get; set; }
    }
}
