// Stub (maker's library): internal media SDK type, options of a G64-to-ASF conversion.
using System;

namespace Lantedor.Sdk.Media.Export
{
    public class AsfConversionConfiguration
    {
        public AsfConversionConfiguration()
        {
        }

        public bool AsfDisplayDateTime { get; set; }
        public bool AsfExportAudio { get; set; }
        public Guid AsfProfile { get; set; }
    }
}
