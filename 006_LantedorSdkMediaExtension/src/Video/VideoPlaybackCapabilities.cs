using System;
using Lantedor.Sdk;
using Lantedor.Media.Video;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Defines the different playback capabilities.
    /// </summary>
    [Flags]
    public enum VideoPlaybackCapabilities
    {
        /// <summary>
        /// No capability.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.None)]
        None = 0,

        /// <summary>
        /// Supports show next frame.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.ShowNextFrame)]
        ShowNextFrame = 0x00000001,

        /// <summary>
        /// Supports show previous frame.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.ShowPreviousFrame)]
        ShowPreviousFrame = 0x00000002,

        /// <summary>
        /// Supports loop playback.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.LoopPlayback)]
        LoopPlayback = 0x00000004,

        /// <summary>
        /// Supports play speed.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.PlaySpeed)]
        PlaySpeed = 0x00000008,

        /// <summary>
        /// Supports key frame only.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.KeyFrameOnly)]
        KeyFrameOnly = 0x00000010,

        /// <summary>
        /// Supports pause.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.Pause)]
        Pause = 0x00000020,

        /// <summary>
        /// Supports rewind from current position.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.RewindFromCurrentPosition)]
        RewindFromCurrentPosition = 0x00000040,

        /// <summary>
        /// Supports rewind from a given position.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.RewindFromGivenPosition)]
        RewindFromGivenPosition = 0x00000080,

        /// <summary>
        /// Supports synchronization.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.Synchronization)]
        Synchronization = 0x00000100,

        /// <summary>
        /// Supports seek.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.Seek)]
        Seek = 0x00000200,

        /// <summary>
        /// Supports switch to live.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.SwitchToLive)]
        SwitchToLive = 0x00000400,

        /// <summary>
        /// Supports stop.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.Stop)]
        Stop = 0x00000800,

        /// <summary>
        /// Supports play.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.Play)]
        Play = 0x00001000,

        /// <summary>
        /// Supports timeline.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.Timeline)]
        Timeline = 0x00002000,

        /// <summary>
        /// Supports buffering.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.Buffering)]
        Buffering = 0x00004000,

        /// <summary>
        /// Supports skip holes.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.SkipHoles)]
        SkipHoles = 0x00008000,

        /// <summary>
        /// Supports MediaAvailable.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.MediaAvailable)]
        MediaAvailable = 0x00010000,

        /// <summary>
        /// Supports smooth reverse playback.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.SmoothReversePlayback)]
        SmoothReversePlayback = 0x00020000,

        /// <summary>
        /// All capabilities.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoPlaybackCapabilities.All)]
        All = 0x7FFFFFFF
    }
}
