// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.EventCapabilities, same names and numbers (the converters cast).
using System;

namespace Lantedor.Sdk.Media
{
    [Flags]
    public enum EventCapabilities
    {
        BufferingWriteCapacityChanged = 0x00000001,
        PlayOutBufferCacheNotBigEnough = 0x00000002,
        PlayOutBufferCacheOverflow = 0x00000004,
        MediaAvailableChanged = 0x00000008,
        FrameReceived = 0x00000010,
        UnhandledException = 0x00000020,
        Started = 0x00000040,
        Stopped = 0x00000080,
        BufferingProgressChanged = 0x00000100,
        LiveCachingDisabled = 0x00000200,
    }
}
