using System;

namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    ///     ConnectionError represents the reason why the player could not connect to the server
    /// </summary>
    public enum ConnectionError
    {
        /// <summary>
        ///     No error, the connection is a success
        /// </summary>
        Success = 0,
    
        /// <summary>
        ///     The connection to the server timed out
        /// </summary>
        SendCommandTimedOut = 1,
    
        /// <summary>
        ///     The connection to the server could not be established
        /// </summary>
        ConnectionTimedOut = 2,
    
        /// <summary>
        ///     the connection to the server was closed by the server
        /// </summary>
        ConnectionClosed = 3,
    
        /// <summary>
        ///     The connection could not be established
        /// </summary>
        ConnectionCouldNotBeEstablished = 4,
    
        /// <summary>
        ///     Something else went wrong, the connection has been closed.
        /// </summary>
        Other = 5,
    }

    /// <summary>
    ///     Indicates which frame format the decoded frame has.
    /// </summary>
    public enum DecodedFrameFormat
    {
        /// <summary>
        ///     Used when the player to late to know the frame format.
        /// </summary>
        Unknown,
    
        /// <summary>
        ///     Decoded frame is in YUV420 format in bytes. 3 Channels(Y-Cb-Cr).
        /// </summary>
        Yuv420,
    
        /// <summary>
        ///     Decoded frame is in YUV422 format in bytes. 3 Channels(Y-Cb-Cr).
        /// </summary>
        Yuv422,
    
        /// <summary>
        ///     Decoded frame is in byte arrays of Red, Green, Blue and Alpha format. 4 Channels.
        /// </summary>
        Rgb32,    
    }

    /// <summary>
    ///     Enumeration of each player error
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        ///     Unknown error
        /// </summary>
        Unknown,
    
        /// <summary>
        ///     Connection to server lost while streaming
        /// </summary>
        ConnectionLost,
    
        /// <summary>
        ///     Insufficient disk space
        /// </summary>
        InsufficientDiskSpace,
    
        /// <summary>
        ///     Could not connect to server
        /// </summary>
        ConnectionFailed,
    
        /// <summary>
        ///     There was an error while running the player.  It was stopped to avoid unwanted side effects.
        /// </summary>
        RenderingError,

        /// <summary>
        ///     The requested stream does not exist on the server
        /// </summary>
        StreamNotFound,
    
        /// <summary>
        ///     The requested file does not exist
        /// </summary>
        FileNotFound,
    
        /// <summary>
        ///     Error while reading the G64 file
        /// </summary>
        IoReadError,
    
        /// <summary>
        ///     Not enough memory available
        /// </summary>
        OutOfMemory,
    
        /// <summary>
        ///     A PTZ command had an invalid pan value
        /// </summary>
        InvalidPanValue,
    
        /// <summary>
        ///     A PTZ command had an invalid tilt value
        /// </summary>
        InvalidTiltValue,
    
        /// <summary>
        ///     A PTZ command had an invalid zoom value
        /// </summary>
        InvalidZoomValue,
    
        /// <summary>
        ///     No data available.
        /// </summary>
        NoDataAvailable,
    }

    /// <summary>
    ///     Player capabilities that can be sent through the event.
    /// </summary>
    [Flags]
    public enum EventCapabilities
    {
        /// <summary>
        ///     The buffering write capacity changed.
        /// </summary>
        BufferingWriteCapacityChanged = 0x00000001,
        /// <summary>
        ///     The play out cache was not big enough to fit all the frames in buffer.
        /// </summary>
        PlayOutBufferCacheNotBigEnough = 0x00000002,
        /// <summary>
        ///     Play out buffer is overflowing.
        /// </summary>
        PlayOutBufferCacheOverflow = 0x00000004,
        /// <summary>
        ///    Media available changed.
        /// </summary>
        MediaAvailableChanged = 0x00000008,
        /// <summary>
        ///    Frames were received.
        /// </summary>
        FrameReceived = 0x00000010,
        /// <summary>
        ///     Unhandled exception occurred.
        /// </summary>
        UnhandledException = 0x00000020,
        /// <summary>
        ///     The player started.
        /// </summary>
        Started = 0x00000040,
        /// <summary>
        ///     The player disposed.
        /// </summary>
        Stopped = 0x00000080,
        /// <summary>
        ///     The buffering progress changed.
        /// </summary>
        BufferingProgressChanged = 0x00000100,
        /// <summary>
        ///     The caching is disabled.
        /// </summary>
        LiveCachingDisabled = 0x00000200,  
    }

    /// <summary>
    ///     Player capabilities that can be obtained using IMediaPlayer2.GetFeatureCapabilities.
    /// </summary>
    [Flags]
    public enum FeatureCapabilities
    {
        /// <summary>
        ///     Resume the playback from the currently paused position, playing forward.
        /// </summary>
        PlayNextFramePlaybackCommand = 0x00000001,
    
        /// <summary>
        ///     Resume the playback from the currently paused position, playing in backward
        /// </summary>
        PlayPreviousFramePlaybackCommand = 0x00000002,
    
        /// <summary>
        ///     Take a snapshot of the current frame.
        /// </summary>
        SnapshotCommand = 0x00000004,
    
        /// <summary>
        ///     Is it possible to loop playback commands.
        /// </summary>
        LoopPlaybackCommands = 0x00000008,
    
        /// <summary>
        ///     Is it possible to change the play speed (does not exist for VIP player).
        /// </summary>
        SetPlaySpeedPlaybackCommand = 0x00000010,
    
        /// <summary>
        ///     Is it possible to skip a hole when playing.
        /// </summary>
        SetSkipHolesPlaybackCommand = 0x00000020,
    
        /// <summary>
        ///     Pause the playback.
        /// </summary>
        PausePlaybackCommand = 0x00000040,
    
        /// <summary>
        ///     Playback backwards at a variable rate.
        /// </summary>
        RewindPlaybackCommand = 0x00000080,
    
        /// <summary>
        ///     Seek and playback backwards at a variable rate.
        /// </summary>
        SeekAndRewindPlaybackCommand = 0x00000100,
    
        /// <summary>
        ///     Caching is enabled.
        /// </summary>
        IsCachingEnabled = 0x00000200,

        /// <summary>
        ///     Strat playback.
        /// </summary>
        PlayCommand = 0x00000400,

        /// <summary>
        ///     Stop the playback.
        /// </summary>
        StopCommand = 0x00000800,

        /// <summary>
        ///     Seek in the video.
        /// </summary>
        SeekPlaybackCommand = 0x00001000,
    
        /// <summary>
        ///     Switch to the live video.
        /// </summary>
        SwitchToLiveCommand = 0x00004000,
    
        /// <summary>
        ///     Is the the player/VIP synchronizable.
        /// </summary>
        Synchronizable = 0x00008000,
    
        /// <summary>
        ///     Is it possible to zoom on the video.
        /// </summary>
        DigitalZoomCommands = 0x00010000,
    
        /// <summary>
        ///     Is it possible to set the timeout commands of the player.
        /// </summary>
        SetNetworkCommandsTimeoutCommand = 0x00020000,

        /// <summary>
        ///     Indicates smooth reverse playback (WDM only).
        /// </summary>
        SmoothReversePlayback = 0x00040000,

        /// <summary>
        ///    Indicates that access to decoded frames is available.
        /// </summary>
        AccessToDecodedFrames = 0x00080000,
    }

    /// <summary>
    ///     Enumeration of each media player synchronizer state
    /// </summary>
    public enum MediaPlayerSynchronizerState
    {
        /// <summary>
        ///     Plays each player at their own speed
        /// </summary>
        Playing,
    
        /// <summary>
        ///     Pause the playback of each player
        /// </summary>
        Paused,
    
        /// <summary>
        ///     Play each player in reverse
        /// </summary>
        Rewinding,
    
        /// <summary>
        ///     Play each player live
        /// </summary>
        PlayingLive,
    
        /// <summary>
        ///     At least one player is buffering data
        /// </summary>
        Buffering,
    
        /// <summary>
        ///     At least one player is initializing
        /// </summary>
        Initializing,
    
        /// <summary>
        ///     One or more players are waiting synchronously for more data
        /// </summary>
        WaitingForArchiverData,
    
        /// <summary>
        ///     Media Player is stopped
        /// </summary>
        Stopped
    }

    /// <summary>
    ///     Enumeration of the possible underlying network transports.
    /// </summary>
    [Flags]
    public enum NetworkTransport
    {
        /// <summary>
        ///     No network protocol
        /// </summary>
        None            = 0,
        /// <summary>
        ///     TCP unicast
        /// </summary>
        UnicastTcp      = 0x1,
        /// <summary>
        ///     UDP unicast
        /// </summary>
        UnicastUdp      = 0x2,
        /// <summary>
        ///     UDP multicast
        /// </summary>
        Multicast       = 0x4,
        /// <summary>
        ///     Every available network protocol
        /// </summary>
        All = UnicastTcp | UnicastUdp | Multicast
    }

    /// <summary>
    ///     The different type of built in overlay.
    /// </summary>
    public enum OverlayType
    {
        /// <summary>
        ///     The overlay is not displayed.
        /// </summary>
        None,
    
        /// <summary>
        ///     The overlay contains usefull informations such as the FPS, the bitrate, etc...
        /// </summary>
        Statistics,
    
        /// <summary>
        ///     The overlay contain the last status received from a VIP.
        /// </summary>
        Status,
    }

    /// <summary>
    ///     Enumeration of the playback speed.
    /// </summary>
    public enum PlaySpeed
    {
        /// <summary>
        ///     Playback playing at normal speed
        /// </summary>
        Speed1X = 1,
    
        /// <summary>
        ///     Playback playing at twice normal speed
        /// </summary>
        Speed2X = 2,
    
        /// <summary>
        ///     Playback playing at four times normal speed
        /// </summary>
        Speed4X = 4,
    
        /// <summary>
        ///     Playback playing at six times normal speed
        /// </summary>
        Speed6X = 6,
    
        /// <summary>
        ///     Playback playing at height times normal speed
        /// </summary>
        Speed8X = 8,
    
        /// <summary>
        ///     Playback playing at ten times normal speed
        /// </summary>
        Speed10X = 10,
    
        /// <summary>
        ///     Playback playing at one half normal speed
        /// </summary>
        SpeedHalfX = 12,
    
        /// <summary>
        ///     Playback playing at one third normal speed
        /// </summary>
        SpeedThirdX = 13,
    
        /// <summary>
        ///     Playback playing at one quarter normal speed
        /// </summary>
        SpeedQuarterX = 14,
    
        /// <summary>
        ///     Playback playing at one height normal speed
        /// </summary>
        SpeedOneEigthX = 18,
    
        /// <summary>
        ///     Playback playing at twenty times normal speed
        /// </summary>
        Speed20X = 20,
    
        /// <summary>
        ///     Playback playing at fourty times normal speed
        /// </summary>
        Speed40X = 40,
    
        /// <summary>
        ///     Playback playing at one hundred times normal speed
        /// </summary>
        Speed100X = 100,
    }

    /// <summary>
    ///     Represents the player state, such as playing, buffering, or stopped.
    /// </summary>
    public enum PlayerState
    {
        /// <summary>
        ///     The player is buffering.
        /// </summary>
        Buffering,
    
        /// <summary>
        ///     The player is running.
        /// </summary>
        Playing,
    
        /// <summary>
        ///     The player is starting.
        /// </summary>
        Starting,
    
        /// <summary>
        ///     The player is running.
        /// </summary>
        Paused,
    
        /// <summary>
        ///     The player is stopped.
        /// </summary>
        Stopped,
    
        /// <summary>
        ///     The player is stopping.
        /// </summary>
        Stopping,
    
        /// <summary>
        ///     The playback is rewinding
        /// </summary>
        Rewinding,
    
        /// <summary>
        ///     The beginning of the video sequence is reached.
        /// </summary>
        BeginReached,
    
        /// <summary>
        ///     The end of the video sequence is reached.
        /// </summary>
        EndReached,
    
        /// <summary>
        ///     Waiting for data to be available on the Archiver.
        /// </summary>
        WaitingForArchiverData,
    
        /// <summary>
        ///     The are no video sequence available.
        /// </summary>
        NoVideoSequenceAvailable,
    
        /// <summary>
        ///     The player encountered a fatal error and has stopped.
        /// </summary>
        Error,
    
        /// <summary>
        ///     Playback will seek to desired time, after SetPlaySpeed() or SetSeekTime() is called with
        ///     delayedSeek = true. Playback state will go to PlayerState.Playing
        /// </summary>
        DelayedSeek
    }

    /// <summary>
    ///     Error Code that can be returned by multiple commands.
    /// </summary>
    public enum SdkMediaError
    {
        /// <summary>
        ///     No error. It succeed.
        /// </summary>
        None = 0, 
        /// <summary>
        ///     Other device using same cache
        /// </summary>
        CacheIsInUse = 1           
    }

    /// <summary>
    ///     Player capabilities that can be sent through the event.
    /// </summary>
    [Flags]
    public enum StatisticsCapabilities
    {
        /// <summary>
        ///     Will be true is the play buffering amount state change.
        /// </summary>
        BufferingWriteCapacityChanged = 0x00000001,
    
        /// <summary>
        ///     IP address
        /// </summary>
        IpSource = 0x00000002,
    
        /// <summary>
        ///     Will be true is the time since the player has started has change.
        /// </summary>
        StartedSince = 0x00000004,
    
        /// <summary>
        ///     Will be true is packet are lost during the transmission.
        /// </summary>
        PacketsLost = 0x00000008,
    
        /// <summary>
        ///     Will be true if the resolution is still the same.
        /// </summary>
        Dimension = 0x00000010,

        /// <summary>
        ///     Will be true if the frame rate has change.
        /// </summary>
        FrameRate = 0x00000020,

        /// <summary>
        ///     Will be true if the view size has changed.
        /// </summary>
        ViewSize = 0x00000040
    }
}
