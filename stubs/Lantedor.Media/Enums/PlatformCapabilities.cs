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
        EventList = 0x200,
        ExportClip = 0x400,
        FastStepBack = 0x800,
        FastStepForward = 0x1000,
        KeyframeOnlyReversePlayback = 0x2000,
        PlaybackBackup = 0x4000,
        PlaybackBySequence = 0x8000,
        PlaybackMotion = 0x10000,
        ReportGapInVideo = 0x20000,
        RetrieveArchives = 0x40000,
        PlaybackSpeedFps = 0x80000,
        PlaybackSpeedRealRatio = 0x100000,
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
