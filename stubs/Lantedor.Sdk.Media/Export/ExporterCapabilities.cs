// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.Export.ExporterCapabilities, same names and numbers (the converters cast).
using System;

namespace Lantedor.Sdk.Media.Export
{
    [Flags]
    public enum ExporterCapabilities
    {
        None = 0x0,
        ExportProgressReporting = 0x1
    }
}
