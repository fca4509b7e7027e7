// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.ErrorCode, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media
{
    public enum ErrorCode
    {
        Unknown,
        ConnectionLost,
        InsufficientDiskSpace,
        ConnectionFailed,
        RenderingError,
        StreamNotFound,
        FileNotFound,
        IoReadError,
        OutOfMemory,
        InvalidPanValue,
        InvalidTiltValue,
        InvalidZoomValue,
        NoDataAvailable,
    }
}
