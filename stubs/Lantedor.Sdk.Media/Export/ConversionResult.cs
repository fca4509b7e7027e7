// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.Export.ConversionResult, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media.Export
{
    public enum ConversionResult
    {
        Unknown,
        Successful,
        Cancelled,
        NoVideoAvailable,
        FileNotFound,
        ErrorOccured = 8
    }
}
