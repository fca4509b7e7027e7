// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.Export.ExportFormat, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media.Export
{
    public enum ExportFormat
    {
        G64,
        ThirdParty
    }
}
