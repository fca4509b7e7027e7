using System;
using System.Collections.Generic;

using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Video;

using PlaybackCapability = Lantedor.Media.Video.VideoPlaybackCapabilities;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// This interface defines the basic behaviors for a video.
    /// </summary>
    public interface IVideoPlaybackExtension : IMediaExtension
    {
        /// <summary>
        /// Gets the capabilities of the extension
        /// </summary>
        VideoPlaybackCapabilities VideoPlaybackCapabilities { get; }

        /// <summary>
        /// Called by the host after extension has been created.        
        /// </summary>
        /// <param name="initializationParameters">Parameters used for initializing the extension</param>
        bool Initialize(InitializationParameters initializationParameters);

        /// <summary>
        /// A flag which indicates whether the video is currently displayed in fast forwarding mode.
        /// </summary>
        bool IsForward { get; }

        /// <summary>
        /// A flag to indicate whether the video is currently displayed with only video frames playback speed.
        /// </summary>
        [ExtensionCapability(PlaybackCapability.IsKeyFrameOnly)]
        bool IsKeyFrameOnly { get; }

        /// <summary>
        /// Gets the playback speed.
        /// </summary>
        [ExtensionCapability(PlaybackCapability.PlaySpeed)]
        float PlaySpeed { get; }

        /// <summary>
        /// Gets or sets whether to skip holes in the video.
        /// </summary>
        [ExtensionCapability(PlaybackCapability.SkipHoles)]
        bool SkipHoles { get; set; }

        /// <summary>
        /// Gets the playback state of the video extension.
        /// </summary>
        PlaybackState PlaybackState { get; }

        /// <summary>
        /// This event raises when the playback state has changed.
        /// </summary>
        event EventHandler<PlaybackStateChangeEventArgs> PlaybackStateChange;

        /// <summary>
        /// This event raises when the sequence list is invalid.
        /// </summary>
        [ExtensionCapability(PlaybackCapability.HasSequenceIndexes)]
        event EventHandler InvalidSequenceList;

        /// <summary>
        /// This event raises when the playing mode has changed.
        /// </summary>
        [ExtensionCapability(PlaybackCapability.CanSendPlayingModeChangeEvent)]
        event EventHandler PlayingModeChange;

        /// <summary>
        /// This event raises when the availability of the media has changed.
        /// </summary>
        [ExtensionCapability(PlaybackCapability.CanSendMediaAvailableEvent)]
        event EventHandler<MediaAvailableChangedEventArgs> MediaAvailableChange;

        #region Buffering

        /// <summary>
        /// This event raises when the buffering progresses.
        /// </summary>
        [ExtensionCapability(PlaybackCapability.CanSendBufferBoundaries)]
        event EventHandler<BufferingProgressChangedEventArgs> BufferingProgress;

        /// <summary>
        /// Get the list of buffered boundaries.
        /// </summary>
        /// <returns></returns>
        [ExtensionCapability(PlaybackCapability.CanSendBufferBoundaries)]
        List<DateTimeRange> GetBufferBoundaries();

        /// <summary>
        /// Gets the buffer boundaries limited to key frames only
        /// </summary>
        [ExtensionCapability(PlaybackCapability.CanSendBufferBoundaries | PlaybackCapability.IsKeyFrameOnly)]
        List<DateTimeRange> GetKeyFramesOnlyBufferBoundaries();

        #endregion

        #region Playback control

        /// <summary>
        /// Pauses the video.
        /// </summary>
        /// <param name="synchronized">Indicates if we are in a synchronized mode.</param>
        [ExtensionCapability(PlaybackCapability.IsAvailable | PlaybackCapability.CanPause)]
        void Pause(bool synchronized);

        /// <summary>
        /// Shows the next frame.
        /// </summary>
        /// <param name="synchronized">Indicates if we are in a synchronized mode.</param>
        [ExtensionCapability(PlaybackCapability.IsAvailable | PlaybackCapability.CanShowNextFrame)]
        void ShowNextFrame(bool synchronized);

        /// <summary>
        /// Shows the previous frame.
        /// </summary>
        /// <param name="synchronized">Indicates if we are in a synchronized mode.</param>
        [ExtensionCapability(PlaybackCapability.IsAvailable | PlaybackCapability.CanShowPreviousFrame)]
        void ShowPreviousFrame(bool synchronized);

        /// <summary>
        /// Receives the time of the frame currently displayed.
        /// </summary>
        /// <param name="frameTime">The time of the frame.</param>
        void ReceiveFrameTime(DateTime frameTime);

        /// <summary>
        /// Resets the video synchronization.
        /// </summary>
        [ExtensionCapability(PlaybackCapability.IsAvailable)]
        void ResetSynchronization();

        /// <summary>
        /// Resumes the playback.
        /// </summary>
        /// <param name="synchronizedCommand">Indicates if we are in a synchronized mode.</param>
        [ExtensionCapability(PlaybackCapability.IsAvailable | PlaybackCapability.CanResume)]
        void Resume(bool synchronizedCommand);

        /// <summary>
        /// Rewinds the video from the specified time.
        /// </summary>
        /// <param name="seekTime">The time to rewind from.</param>
        /// <param name="synchronizedCommand">Indicates if we are in a synchronized mode.</param>
        [ExtensionCapability(PlaybackCapability.IsAvailable | PlaybackCapability.CanRewindFrom)]
        void RewindFrom(DateTime seekTime, bool synchronizedCommand);

        /// <summary>
        /// Rewinds the video from the current position.
        /// </summary>
        /// <param name="synchronizedCommand">Indicates if we are in a synchronized mode.</param>
        [ExtensionCapability(PlaybackCapability.IsAvailable | PlaybackCapability.CanRewindFromCurrentPosition)]
        void RewindFromCurrentPosition(bool synchronizedCommand);

        /// <summary>
        /// Moves the playback to the specified time.
        /// </summary>
        /// <param name="seekTime">The time to seek to.</param>
        /// <param name="synchronizedCommand">Indicates if we are in a synchronized mode.</param>
        [ExtensionCapability(PlaybackCapability.IsAvailable | PlaybackCapability.CanSeek)]
        void Seek(DateTime seekTime, bool synchronizedCommand);

        /// <summary>
        /// Stops the playback.
        /// </summary>
        /// <param name="synchronizedCommand">Indicates if we are in a synchronized mode.</param>
        [ExtensionCapability(PlaybackCapability.IsAvailable | PlaybackCapability.CanStop)]
        void Stop(bool synchronizedCommand);

        /// <summary>
        /// Stops the video synchronization.
        /// </summary>
        [ExtensionCapability(PlaybackCapability.IsAvailable)]
        void StopSynchronization();

        /// <summary>
        /// Synchronizes the video on the specified time.
        /// </summary>
        /// <param name="time">The time to synchronize on.</param>
        /// <param name="forward">Indicates if the playback goes forward.</param>
        [ExtensionCapability(PlaybackCapability.IsAvailable)]
        void Synchronize(DateTime time, bool forward);

        #endregion

        #region *** IAsync ***

        /// <summary>
        /// Begins an asynchronous operation.
        /// </summary>
        /// <param name="dateTimeRange">The timeline range that covers the timespan where a sequence must be retrieved.</param>
        /// <param name="callback">The handler for the completion of the operation.</param>
        /// <param name="state">The state of the asynchronous operation.</param>
        /// <returns>Handle to track the completion of the operation.</returns>
        /// <remarks>Calls <see cref="EndGetPlaybackSequenceList"/> to complete this operation.</remarks>
        [BeginAsynchronousMethod("GetPlaybackSequenceList")]
        [ExtensionCapability(PlaybackCapability.HasSequenceIndexes)]
        IAsyncResult BeginGetPlaybackSequenceList(DateTimeRange dateTimeRange, AsyncCallback callback, Object state);

        /// <summary>
        /// Ends the operation.
        /// </summary>
        /// <param name="asyncResult">The completion handle of the operation.</param>
        /// <returns>The list of time ranges covered by sequences.</returns>
        [EndAsynchronousMethod("GetPlaybackSequenceList")]
        [ExtensionCapability(PlaybackCapability.HasSequenceIndexes)]
        List<DateTimeRange> EndGetPlaybackSequenceList(IAsyncResult asyncResult);

        #endregion

        /// <summary>
        /// Stops the video synchronization when user switches to live mode.
        /// </summary>
        /// <remarks>Used to reset the PlaybackState to playingLive when switching from playing video to playing live video</remarks>
        [ExtensionCapability(PlaybackCapability.CanSendPlayingModeChangeEvent)]
        void SwitchingToLive();

        /// <summary>
        /// Sets the current play speed.
        /// </summary>
        /// <param name="playSpeed">Play speed, if not supported use closest playspeed instead</param>        
        /// <param name="synchronizedCommand">Indicates if we are in a synchronized mode.</param>
        [ExtensionCapability(PlaybackCapability.IsAvailable | PlaybackCapability.PlaySpeed)]
        void SetPlaySpeed(float playSpeed, bool synchronizedCommand);
    }
}
