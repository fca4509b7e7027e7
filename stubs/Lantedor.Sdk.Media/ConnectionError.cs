// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.ConnectionError, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media
{
    public enum ConnectionError
    {
        Success = 0,
        SendCommandTimedOut = 1,
        ConnectionTimedOut = 2,
        ConnectionClosed = 3,
        ConnectionCouldNotBeEstablished = 4,
        Other = 5,
    }
}
