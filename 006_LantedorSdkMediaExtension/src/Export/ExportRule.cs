/*
 * Describes the limits on exporting video: the allowed capabilities, a date window and bounds on
 * export duration.
 */
using System;

namespace Lantedor.Sdk.Media.Extension.Export
{
    public class ExportRule
    {
        #region Properties

        public ExportExtensionCapabilities Capabilities { get; set; }

        public DateTime EarliestExportDate { get; set; }

        public DateTime LatestExportDate { get; set; }

        public int MaximumExportTime { get; set; }

        public int MinimumExportTime { get; set; }
        #endregion

        #region Constructor

        public ExportRule()
        {
            // These defaults make the date window unbounded, so no date is excluded until a caller
            // narrows it.
            EarliestExportDate = DateTime.MinValue;
            LatestExportDate = DateTime.MaxValue;
        }
        #endregion
    }
}
