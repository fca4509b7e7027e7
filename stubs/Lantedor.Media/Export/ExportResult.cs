// Stub (maker's library): how an export ended.
namespace Lantedor.Media.Export
{
    public enum ExportResult
    {
        Unknown,
        Success,
        Failure,
        Fail,
        Cancel,
        FileNotFound,
        NoConnection,
        ApplicationError,
    }
}
