/*
 * Bridge contract for recorded video playback: transport commands (pause, resume, seek, rewind,
 * stop, frame stepping, speed), buffer and sequence queries, and events for state, buffering and
 * media availability. Most commands take a bool that asks for synchronized execution; in
 * Synchronize the bool gives the direction instead. VideoPlaybackCapabilities has flags named for
 * these operations.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
    using System.Collections.Generic;
    using Lantedor.Sdk.Media.Bridge;
    using Lantedor.Sdk.Media.Bridge.Video;
    using System;

    public interface IVideoPlaybackExtension : IMediaExtension, IDisposable
    {
        event EventHandler InvalidSequenceList;
        event EventHandler PlayingModeChange;
        event EventHandler<BufferingProgressChangedEventArgs> BufferingProgress;
        event EventHandler<MediaAvailableChangedEventArgs> MediaAvailableChange;
        event EventHandler<PlaybackStateChangeEventArgs> PlaybackStateChange;

        bool Initialize(InitializationParameters initializationParameters);

        /// <summary>
        /// Buffered time ranges; the key-frame-only variant below returns the same kind of list,
        /// for key-frame-only mode.
        /// </summary>
        List<DateTimeRange> GetBufferBoundaries();

        List<DateTimeRange> GetKeyFramesOnlyBufferBoundaries();

        /// <summary>
        /// The bool here and on the other commands below selects whether the command is
        /// synchronized.
        /// </summary>
        void Pause(bool synchronized);

        void ShowNextFrame(bool synchronized);

        void ShowPreviousFrame(bool synchronized);

        void ReceiveFrameTime(DateTime frameTime);

        void ResetSynchronization();

        void Resume(bool synchronizedCommand);

        void RewindFrom(DateTime seekTime, bool synchronizedCommand);

        void RewindFromCurrentPosition(bool synchronizedCommand);

        void Seek(DateTime seekTime, bool synchronizedCommand);

        void Stop(bool synchronizedCommand);

        void StopSynchronization();

        /// <summary>
        /// Unlike the commands above, its bool is the direction (forward), not a synchronization
        /// switch.
        /// </summary>
        void Synchronize(DateTime time, bool forward);

        VideoPlaybackCapabilities VideoPlaybackCapabilities { get; }

        bool IsForward { get; }

        bool IsKeyFrameOnly { get; }

        float PlaySpeed { get; }

        bool SkipHoles { get; set; }

        PlaybackState PlaybackState { get; }

        /// <summary>
        /// Starts the standard .NET Begin/End async pattern; pass the returned IAsyncResult to
        /// EndGetPlaybackSequenceList to get the ranges.
        /// </summary>
        IAsyncResult BeginGetPlaybackSequenceList(DateTimeRange dateTimeRange, AsyncCallback callback, object state);

        List<DateTimeRange> EndGetPlaybackSequenceList(IAsyncResult asyncResult);

        /// <summary>
        /// Switch to live mode. Pause the playback timeline.
        /// </summary>
        void SwitchingToLive();

        /// <summary>
        /// Sends a command to adjust the playback speed.
        /// </summary>
        /// <param name="playSpeed">Playback speed, in units of 1.0 being normal playback speed.</param>
        /// <param name="synchronizedCommand">True if synchronization is desired.</param>
        void SetPlaySpeed(float playSpeed, bool synchronizedCommand);
    }
}
