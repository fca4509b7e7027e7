// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.FeatureCapabilities, same names and numbers (the converters cast).
using System;

namespace Lantedor.Sdk.Media
{
    [Flags]
    public enum FeatureCapabilities
    {
        PlayNextFramePlaybackCommand = 0x00000001,
        PlayPreviousFramePlaybackCommand = 0x00000002,
        SnapshotCommand = 0x00000004,
        LoopPlaybackCommands = 0x00000008,
        SetPlaySpeedPlaybackCommand = 0x00000010,
        SetSkipHolesPlaybackCommand = 0x00000020,
        PausePlaybackCommand = 0x00000040,
        RewindPlaybackCommand = 0x00000080,
        SeekAndRewindPlaybackCommand = 0x00000100,
        IsCachingEnabled = 0x00000200,
        PlayCommand = 0x00000400,
        StopCommand = 0x00000800,
        SeekPlaybackCommand = 0x00001000,
        SwitchToLiveCommand = 0x00004000,
        Synchronizable = 0x00008000,
        DigitalZoomCommands = 0x00010000,
        SetNetworkCommandsTimeoutCommand = 0x00020000,
        SmoothReversePlayback = 0x00040000,
        AccessToDecodedFrames = 0x00080000,
    }
}
