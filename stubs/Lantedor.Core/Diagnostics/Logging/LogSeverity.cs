// Stub (maker's library): the severity of a trace entry.
namespace Lantedor.Diagnostics.Logging
{
    public enum LogSeverity
    {
        Debug,
        Information,
        Warning,
        Error,
        Performance,
    }
}
