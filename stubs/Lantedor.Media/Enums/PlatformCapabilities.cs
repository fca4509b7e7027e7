// Stub (maker's library): the capability sets a media engine shows the media host (features, playback,
// statistics, events, export).
using System;

namespace Lantedor.Media.Enums
{
    [Flags]
    public enum FeatureCapabilities
    {
        None = 0,
        SaveImage = 0x01,
        PrintImage = 0x02,
        ExportClip = 0x04,
        LiveCache = 0x08,
        ShowConnectionForm = 0x10,
    }

    [Flags]
    public enum PlaybackCapabilities
    {
        None = 0,
        Playback = 0x01,
        StepForward = 0x02,
        StepBack = 0x04,
        Loop = 0x08,
        PlaySpeed = 0x10,
        KeyframeOnlyPlayback = 0x20,
        ReversePlayback = 0x40,
        SkipHoles = 0x80,
        RefreshTimeline = 0x100,
    }

    [Flags]
    public enum StatisticsCapabilities
    {
        None = 0,
        BitrateRefresh = 0x01,
        FrameRate = 0x02,
        PacketsLost = 0x04,
        UnavailableMedia = 0x08,
    }

    [Flags]
    public enum EventCapabilities
    {
        None = 0,
        All = 0x7FFFFFFF,
    }

    [Flags]
    public enum ExporterCapabilities
    {
        None = 0,
        FromTimeRangeProcessor = 0x01,
        IncludeWatermarks = 0x02,
    }
}
