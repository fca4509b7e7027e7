// Stub (maker's library): internal media SDK type, progress of an export.
using System;

namespace Lantedor.Sdk.Media.Export
{
    public class ExportStatisticsEventArgs : EventArgs
    {
        public ExportStatisticsEventArgs()
        {
        }

        public double BitRate { get; set; }
        public double ExportPercentComplete { get; set; }
        public double FrameRate { get; set; }
        public long TotalBytesTransfered { get; set; }
    }
}
