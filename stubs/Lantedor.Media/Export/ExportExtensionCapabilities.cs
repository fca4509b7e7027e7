// Stub (maker's library): what an export extension can do for one format, as the media host knows it. An
// extension that reports each new file as it starts it exports progressively.
using System;
using Lantedor.Media.Enums;
using Lantedor.Media.MediaExtensions;

namespace Lantedor.Media.Export
{
    [Flags]
    public enum ExportExtensionCapabilities
    {
        None = 0,
        BitRate = 1,
        Progress = 2,
        FrameRate = 4,
        [ExtensionCapability(ExporterCapabilities.IncludeWatermarks)]
        Watermarking = 8,
        ExportingNewFileEvent = 16,
        Progressive = ExportingNewFileEvent,
        All = 2147483647,
    }
}
