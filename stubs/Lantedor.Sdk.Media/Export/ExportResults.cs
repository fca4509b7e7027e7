// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.Export.ExportResults, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media.Export
{
    public enum ExportResults
    {
        Undefined,
        Successful,
        Cancelled,
        NoVideoAvailable,
        SpecifiedServerUnavailable,
        ConnectionLost,
        EntityNotFound,
        MissingConfiguration,
        ErrorOccured
    }
}
