// Stub (maker's library): the live-feed capabilities of a video extension, as the media host knows them. The
// names the extension SDK, its capability attributes and the engines use for one feature share one flag; each
// flag names the platform features it gives ([ExtensionCapability], read by ExtensionCapabilityConverter).
using System;
using Lantedor.Media.Enums;
using Lantedor.Media.MediaExtensions;

namespace Lantedor.Media.Video
{
    [Flags]
    public enum VideoFeedCapabilities
    {
        None = 0,
        FrameRender = 0x01,
        HasLastFrameTimestamp = FrameRender,
        VideoStart = 0x02,
        Start = VideoStart,
        CanSendStartEvent = VideoStart,
        VideoStop = 0x04,
        Stop = VideoStop,
        CanSendStopEvent = VideoStop,
        FrameDecode = 0x10,
        CanSendFrameDecodedEvent = FrameDecode,
        ViewSize = 0x20,
        FrameSizeAccess = ViewSize,
        HasViewSizeProperty = ViewSize,
        [ExtensionCapability(FeatureCapabilities.SaveImage | FeatureCapabilities.PrintImage)]
        Snapshot = 0x40,
        SnapshotProduction = Snapshot,
        SnapshotOperation = Snapshot,
        DigitalZoom = 0x80,
        SetDigitalZoom = DigitalZoom,
        CanSetDigitalZoom = DigitalZoom,
        VideoDimensions = 0x100,
        DimensionRefresh = VideoDimensions,
        CanSendVideoDimensionEvent = VideoDimensions,
        All = 0x0FFFFFFF,
    }
}
