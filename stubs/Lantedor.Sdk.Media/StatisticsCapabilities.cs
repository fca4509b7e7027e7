// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.StatisticsCapabilities, same names and numbers (the converters cast).
using System;

namespace Lantedor.Sdk.Media
{
    [Flags]
    public enum StatisticsCapabilities
    {
        BufferingWriteCapacityChanged = 0x00000001,
        IpSource = 0x00000002,
        StartedSince = 0x00000004,
        PacketsLost = 0x00000008,
        Dimension = 0x00000010,
        FrameRate = 0x00000020,
        ViewSize = 0x00000040
    }
}
