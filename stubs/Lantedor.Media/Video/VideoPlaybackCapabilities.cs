// Stub (maker's library): the playback capabilities of a video extension, as the media host knows them. The
// names the extension SDK and its capability attributes use for one feature share one flag; each flag names
// the platform playback features it gives ([ExtensionCapability], read by ExtensionCapabilityConverter).
using System;
using Lantedor.Media.Enums;
using Lantedor.Media.MediaExtensions;

namespace Lantedor.Media.Video
{
    [Flags]
    public enum VideoPlaybackCapabilities
    {
        None = 0,
        [ExtensionCapability(PlaybackCapabilities.StepForward)]
        ShowNextFrame = 0x01,
        CanShowNextFrame = ShowNextFrame,
        [ExtensionCapability(PlaybackCapabilities.StepBack)]
        ShowPreviousFrame = 0x02,
        CanShowPreviousFrame = ShowPreviousFrame,
        [ExtensionCapability(PlaybackCapabilities.Loop)]
        LoopPlayback = 0x04,
        [ExtensionCapability(PlaybackCapabilities.PlaySpeed)]
        PlaySpeed = 0x08,
        [ExtensionCapability(PlaybackCapabilities.KeyframeOnlyPlayback)]
        KeyFrameOnly = 0x10,
        IsKeyFrameOnly = KeyFrameOnly,
        Pause = 0x20,
        CanPause = Pause,
        RewindFromCurrentPosition = 0x40,
        CanRewindFromCurrentPosition = RewindFromCurrentPosition,
        RewindFromGivenPosition = 0x80,
        CanRewindFrom = RewindFromGivenPosition,
        Synchronization = 0x100,
        Seek = 0x200,
        CanSeek = Seek,
        SwitchToLive = 0x400,
        CanSendPlayingModeChangeEvent = SwitchToLive,
        Stop = 0x800,
        CanStop = Stop,
        [ExtensionCapability(PlaybackCapabilities.Playback)]
        Play = 0x1000,
        IsAvailable = Play,
        CanResume = Play,
        [ExtensionCapability(PlaybackCapabilities.RefreshTimeline)]
        Timeline = 0x2000,
        HasSequenceIndexes = Timeline,
        Buffering = 0x4000,
        CanSendBufferBoundaries = Buffering,
        [ExtensionCapability(PlaybackCapabilities.SkipHoles)]
        SkipHoles = 0x8000,
        [ExtensionCapability(StatisticsCapabilities.UnavailableMedia)]
        MediaAvailable = 0x10000,
        CanSendMediaAvailableEvent = MediaAvailable,
        [ExtensionCapability(PlaybackCapabilities.ReversePlayback)]
        SmoothReversePlayback = 0x20000,
        All = 0x7FFFFFFF,
    }
}
