// Stub (maker's library): the metadata (statistics) capabilities of a video extension, as the media host knows
// them. The names the extension SDK, its capability attributes and the engines use for one value share one
// flag; each flag names the platform statistics it gives ([ExtensionCapability]).
using System;
using Lantedor.Media.Enums;
using Lantedor.Media.MediaExtensions;

namespace Lantedor.Media.Video
{
    [Flags]
    public enum VideoMetadataCapabilities
    {
        None = 0,
        CurrentIpSource = 0x01,
        IpSource = CurrentIpSource,
        HasIpSource = CurrentIpSource,
        StartTime = 0x02,
        StartedSince = StartTime,
        HasStartedSince = StartTime,
        [ExtensionCapability(StatisticsCapabilities.PacketsLost)]
        PacketLost = 0x04,
        PacketsLost = PacketLost,
        HasPacketsLost = PacketLost,
        EncodingType = 0x08,
        HasEncodingType = EncodingType,
        [ExtensionCapability(StatisticsCapabilities.FrameRate)]
        FrameRate = 0x10,
        HasFrameRate = FrameRate,
        KeyFrameInterval = 0x20,
        AverageKeyFrameInterval = KeyFrameInterval,
        HasAverageKeyFramesInterval = KeyFrameInterval,
        [ExtensionCapability(StatisticsCapabilities.BitrateRefresh)]
        BitRate = 0x40,
        HasBitRate = BitRate,
        All = 0x0FFFFFFF,
    }
}
