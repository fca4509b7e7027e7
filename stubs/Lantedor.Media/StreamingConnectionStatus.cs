// Stub (maker's library): the state of an engine's streaming connection.
namespace Lantedor.Media
{
    public enum StreamingConnectionStatus
    {
        Unknown,
        None,
        AccessDenied,
        NotApplicable,
    }
}
