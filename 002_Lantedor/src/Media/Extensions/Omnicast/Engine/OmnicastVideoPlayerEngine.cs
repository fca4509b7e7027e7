namespace Lantedor.Media.Extensions.Omnicast.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Linq;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Media.CustomEventArgs;
    using Lantedor.Media.Diagnostics;
    using Lantedor.Media.Engines.Player;
    using Lantedor.Media.Enums;
    using Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents;
    using Lantedor.Media.Rendering;
    using Lantedor.Media.Video;
    using Lantedor.Omnicast.Sdk;
    using Lantedor.StreamManagement.Playback.Managers;
    using ErrorEventArgs = Lantedor.Media.Video.ErrorEventArgs;
    using Size = System.Windows.Size;

    /// <summary>
    /// Internal Omnicast Engine.
    /// </summary>
    internal partial class OmnicastVideoPlayerEngine : IVideoPlayerEngine, IAbstractMediaPlayerEngine, IDisposable, IStreamingConnectionStatusNotifier
    {
        #region Static Properties

        /// <summary>
        /// Gets the settings of this omnicast extension.
        /// </summary>
        public static OmnicastMediaExtensionConfiguration Settings
        {
            get
            {
                return OmnicastMediaExtensionConfiguration.Default;
            }
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Gets the average duration between two key-frames.
        /// </summary>
        public TimeSpan AverageKeyFramesInterval
        {
            get
            {
                // Always zero; key-frame interval is not measured here.
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Gets the bit rate.
        /// </summary>
        public double BitRate { get; private set; }

        /// <summary>
        /// Gets additional information about the origin of the engine request.
        /// </summary>
        public MediaContext Context { get; set; }

        /// <summary>
        /// Gets the encoding type of the video.
        /// </summary>
        public Lantedor.Codec.EncodingType EncodingType
        {
            get
            {
                // Always Unknown; the encoding is not reported through this property.
                return Lantedor.Codec.EncodingType.Unknown;
            }
        }

        /// <summary>
        /// Gets the error details of the player engine
        /// </summary>
        public ErrorDetails ErrorDetails { get; private set; }

        /// <summary>
        /// Gets the event capabilities of this extension.
        /// </summary>
        public EventCapabilities EventCapabilities
        {
            get
            {
                // Same value as OmnicastIntegrationEventCapabilities.
                return EventCapabilities.All;
            }
        }

        /// <summary>
        /// Gets the feature capabilities of Omnicast extension.
        /// </summary>
        public FeatureCapabilities FeatureCapabilities
        {
            get
            {
                // These are the same flags as OmnicastIntegrationFeatureCapabilities; both must
                // change together to stay in agreement.
                return FeatureCapabilities.LiveCache | FeatureCapabilities.ExportClip | FeatureCapabilities.PrintImage | FeatureCapabilities.SaveImage | FeatureCapabilities.ShowConnectionForm;
            }
        }

        /// <summary>
        /// Gets the frame rate being rendered by this media control (in frame/s).
        /// </summary>
        public double FrameRate { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the engine is hosted remotely.
        /// </summary>
        public bool HostedRemotely { get; set; }

        /// <summary>
        /// Gets the ip address from where the streaming session is coming from.
        /// </summary>
        public IPEndPoint IpSource
        {
            get
            {
                // A new endpoint on each call, holding IPAddress.None and port 0, so callers get a
                // non-null value instead of null.
                return new IPEndPoint(IPAddress.None, 0);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the engine is initialized.
        /// </summary>
        public bool IsEngineInitialized
        {
            get
            {
                return m_isEngineInitialized;
            }
        }

        /// <summary>
        /// Indicates whether we are playing forward or backward
        /// </summary>
        public bool IsForward { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the video displayed is a key-frame only visual.
        /// </summary>
        public bool IsKeyFrameOnly
        {
            get
            {
                // NOTE Even if we are not playing yet, if the source is currently KFRO only
                // or will be after the next play, then we will tell everyone that we are KFRO.
                if (this.State == PlayerState.KeyFrameOnlyPlayback || m_backupState == PlayerState.KeyFrameOnlyPlayback || m_backupStateForRenderingStarted == PlayerState.KeyFrameOnlyPlayback)
                {
                    return true;
                }

                // With no key-frame-only state current or pending, the answer depends on the
                // requested play speed alone.
                return KeyFrameOnlyHelper.IsKeyFrameOnly(PlaySpeed, true);
            }
        }

        /// <summary>
        /// We do not support this feature
        /// </summary>
        public bool IsLiveCachingEnabled
        {
            get
            {
                return false;
            }
            // Assignments are ignored; the getter always returns false.
            set
            {
            }
        }

        /// <summary>
        /// Gets a value indicating whether the media player loops back to the start when reaching the end of the video.
        /// </summary>
        public bool IsLooping
        {
            get
            {
                // The lock keeps m_player from being disposed or swapped while LoopingEnabled is
                // read; ReInitializePlayerInLive also runs while this lock is held.
                lock (m_lockDispose)
                {
                    // No player yet, or it was released: report no looping rather than throw.
                    if (m_player == null)
                    {
                        return false;
                    }

                    try
                    {
                        return m_player.LoopingEnabled; //If this query we fail, an other query to the service might fail after that
                    }
                    catch (Exception ex)
                    {
                        // Any failure is logged and swallowed: the getter never throws, restarts
                        // the player in live and then reports false.
                        this.Logger.TraceWarning(ex, "An error occured while accessing the LoopingEnabled property.");
                        ReInitializePlayerInLive(); //It may be crashed, we try to reinitialize it
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Start/Stop the motion detection on the current image.
        /// Not supported
        /// </summary>
        public bool IsMotionDetectionEnabled
        {
            get
            {
                return false;
            }

            set
            {
                // Unlike the other unsupported settings, which ignore the value, setting this
                // throws, so callers must check the capabilities before enabling motion detection.
                throw new InvalidOperationException("Cannot use motion detection on the omnicast extension.");
            }
        }

        /// <summary>
        /// We do not support this feature.
        /// </summary>
        public bool IsPlayingInLiveCache
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether we are playing the live stream of our camera.
        /// </summary>
        public bool IsPlayingLiveStream
        {
            get
            {
                return m_isPlayingLiveStream;
            }

            private set
            {
                // The change is measured before the field is overwritten; LivePlaybackModeToggled
                // fires only when the mode flips, and after the field holds the new value.
                bool playbackModeChanged = value != m_isPlayingLiveStream;
                this.m_isPlayingLiveStream = value;
                if (playbackModeChanged)
                {
                    // Raised on the thread that changes the mode.
                    this.InvokeLivePlaybackModeToggled();
                }
            }
        }

        /// <summary>
        /// Gets the time the latest frame was rendered, in UTC.
        /// </summary>
        public DateTime LastRenderedFrameTime
        {
            get
            {
                return m_lastFrameReceived;
            }
        }

        /// <summary>
        /// Gets the mode in which our player is currently running.
        /// </summary>
        public PlayerMode Mode
        {
            get
            {
                // Always IpDecoding whatever the source.
                return PlayerMode.IpDecoding;
            }
        }

        /// <summary>
        /// Gets or sets the motiondetection parameters.
        /// </summary>
        public Lantedor.Codec.MotionDetectionConfiguration MotionDetectionConfig
        {
            get
            {
                return null;
            }
            // Assignments are discarded and the getter always returns null, so callers must handle
            // a null configuration.
            set
            {
            }
        }

        /// <summary>
        /// Always 0, no motion detection.
        /// </summary>
        public uint MotionSensitivity
        {
            get
            {
                return 0;
            }
            // Assignments are discarded; the value always reads 0.
            set
            {
            }
        }

        /// <summary>
        /// Gets the multicast ip address (if multicast is enabled).
        /// </summary>
        public IPEndPoint MulticastIpSource
        {
            get
            {
                // Always null, so callers must handle a missing multicast endpoint rather than
                // expect one.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the time out for the request for archives
        /// </summary>
        public int NetworkCommandsTimeout
        {
            get
            {
                // The setter discards the value, so this always reads -1 whatever was assigned.
                return -1;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets the type of network transport used for video (Tcp, Udp, Multicast, ...)
        /// </summary>
        public NetworkTransport NetworkTransport
        {
            get
            {
                return NetworkTransport.Unknown;
            }
        }


        /// <summary>
        /// Additional packets lost by the RTP module.
        /// </summary>
        public uint PacketsLost 
        {
            get 
            { 
                return 0;
            }
        }

        /// <summary>
        /// Gets the playback capabilities of Omnicast extension.
        /// </summary>
        public PlaybackCapabilities PlaybackCapabilities
        {
            get
            {
                // A compile-time constant: the advertised playback capabilities never change while
                // the engine runs.
                return OmnicastIntegrationPlaybackCapabilities;
            }
        }

        /// <summary>
        /// Gets the time extents of the video archives
        /// </summary>
        public List<IDateTimeRange> PlaybackSequencesList
        {
            get
            {
                // Returns a new list on every call; callers can change it without touching
                // m_playbackSequenceRanges, and later changes to the engine's list are not seen in
                // an earlier copy.
                return new List<IDateTimeRange>(m_playbackSequenceRanges);
            }
        }

        /// <summary>
        /// Gets or sets the play out buffer duration.  Not supported, always zero.
        /// </summary>
        public TimeSpan PlayOutBufferCache
        {
            get
            {
                return TimeSpan.Zero;
            }

            // Assignments are discarded; the value always reads zero.
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the speed at which the player plays the video archives.
        /// </summary>
        public float PlaySpeed
        {
            get
            {
                return m_currentPlaySpeed;
            }
            set
            {
                // Setting goes through InternalSetPlaySpeed with true; the getter returns
                // m_currentPlaySpeed, not a value read back from the player.
                InternalSetPlaySpeed(value, true);
            }
        }

        /// <summary>
        /// Gets the dimension of the view.
        /// </summary>
        public Size RenderingDimension { get; private set; }

        /// <summary>
        /// Gets the amout of packets that has been received since the source is connected to the RTP module.
        /// </summary>
        public long RtpPacketsReceived
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Indicates if we skip the holes
        /// </summary>
        public bool SkipHoles { get; set; }

        /// <summary>
        /// Gets the time when the IP source is connected.
        /// </summary>
        public DateTime StartedSince { get; private set; }

        /// <summary>
        /// Gets or sets the state of the player engine.
        /// </summary>
        public PlayerState State
        {
            get
            {
                return m_currentState;
            }

            private set
            {
                // Assigning the current state again does nothing, so PlayerStateChanged fires only
                // on an actual change.
                if (m_currentState == value)
                {
                    return;
                }

                // The field is set before the event is raised so handlers that read State see the
                // new value.
                m_currentState = value;
                InvokePlayerStateChanged(new PlayerStateChangedEventArgs(value));

                // Entering NoCameraState stops playback after listeners have been told of the new
                // state, so Stop runs after the event handlers return.
                if (m_currentState == PlayerState.NoCameraState)
                {
                    this.Stop();
                }
            }
        }

        /// <summary>
        /// Gets the statistics capabilities of Omnicast extension.
        /// </summary>
        public StatisticsCapabilities StatisticsCapabilities
        {
            get
            {
                // A compile-time constant, the same for every engine instance.
                return OmnicastIntegrationAvailableStatistics;
            }
        }

        /// <summary>
        /// Gets the dimension of the stream.
        /// </summary>
        public Size StreamDimension { get; private set; }

        /// <summary>
        /// Gets the status of the streaming connection
        /// </summary>
        public StreamingConnectionStatus StreamingConnectionStatus
        {
            get
            {
                // Always NotApplicable; status changes are only reported through
                // StreamingStatusChange.
                return StreamingConnectionStatus.NotApplicable;
            }
        }

        /// <summary>
        /// Gets the time range of the playback.
        /// </summary>
        public IDateTimeRange TimeLineRange { get { return m_timeLineRange; } }

        /// <summary>
        /// Size of the actual viewing window, used for rendering.
        /// </summary>
        public Size ViewSize
        {
            get
            {
                return m_viewSize;
            }

            set
            {
                // Setting this off the main WPF thread only queues the assignment with BeginInvoke
                // and returns at once, so ViewSize read right after may still give the old size
                // until the dispatcher runs the queued setter.
                if (NeedToRePushOnMainThread())
                {
                    // The lambda goes back through this same setter, so the thread check runs
                    // again on the dispatcher and the assignment and renderer update then happen
                    // on the main thread.
                    m_mainWpfDispatcher.BeginInvoke(new Action(() => ViewSize = value));

                    return; //In this case we _need_ to run on the rendering thread, first
                }

                // m_viewSize is stored outside the lock, so a renderer created later can still
                // pick up the latest size even when m_renderer is null at this point.
                m_viewSize = value;
                // m_lockDispose keeps m_renderer from being torn down between the null check and
                // SetVideoSize.
                lock (m_lockDispose)
                {
                    if (m_renderer != null)
                    {
                        m_renderer.SetVideoSize(m_viewSize);
                    }
                }
            }
        }

        /// <summary>
        /// True if waiting for the first frame
        /// </summary>
        public bool WaitForFirstFrame
        {
            get
            {
                // The field is volatile, so a read from another thread sees the latest write
                // without taking a lock.
                return m_waitForFirstFrame;
            }
        }

        /// <summary>
        /// Additional parameters that can be send to the engine
        /// </summary>
        protected Dictionary<string, object> AdditionalParameters { get; private set; }

        /// <summary>
        /// Gets or sets the logger to be initialized by the initialize engine event.
        /// </summary>
        protected IInstanceLogger Logger { get; set; }

        /// <summary>
        /// Gets or sets the remote address to the RTSP server. (from the time the interface is called, until it's released)
        /// Cannot change this after the object is created
        /// </summary>
        internal Uri Uri
        {
            get
            {
                return m_uri;
            }

            set
            {
                m_uri = value;
                // The value must not be null, since ToString is called on it, and every assignment
                // parses the address again into m_omnicastConnectionInfos.
                this.m_omnicastConnectionInfos = OmnicastUrlInformation.Parse(m_uri.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the last encoder used to retrieve the audio/video data from the archives.
        /// (We sometime dynamically switch the encoder to make it fits with what the user asks, ex: KeyframeOnly)
        /// </summary>
        private Guid AudioEncoderGuid { get; set; }

        #endregion

        #region Instance Events

        /// <summary>
        /// Event triggered when a new frame dimension is refreshed.
        /// </summary>
        public event EventHandler<AverageKeyFramesIntervalRefreshedEventArgs> AverageKeyFramesIntervalRefreshed;

        /// <summary>
        /// Event triggered when bit rate is refreshed.
        /// </summary>
        public event EventHandler<BitRateRefreshedEventArgs> BitRateRefreshed;

        /// <summary>
        /// Event triggered when a block camera is updated.
        /// </summary>
        public event EventHandler<BlockCameraUpdatedEventArgs> BlockCameraUpdated;

        /// <summary>
        /// Event triggered when the buffering progress has changed.
        /// </summary>
        public event EventHandler<BufferingProgressChangedEventArgs> BufferingProgressChanged;

        #endregion Instance Events

        #region Members

        /// <summary>
        /// Half a second.
        /// </summary>
        private const int DriftThresholdInMilliseconds = 500;
        /// <summary>
        /// Statistics supported by the OmnicastIntegration
        /// </summary>
        private const StatisticsCapabilities OmnicastIntegrationAvailableStatistics = StatisticsCapabilities.BitrateRefresh | StatisticsCapabilities.PacketsLost | StatisticsCapabilities.UnavailableMedia | StatisticsCapabilities.FrameRate;

        /// <summary>
        /// OmnicastIntegration support all events
        /// </summary>
        private const EventCapabilities OmnicastIntegrationEventCapabilities = EventCapabilities.All;

        /// <summary>
        /// OmnicastIntegration support several capabilities
        /// </summary>
        private const FeatureCapabilities OmnicastIntegrationFeatureCapabilities = FeatureCapabilities.LiveCache | FeatureCapabilities.ExportClip | FeatureCapabilities.PrintImage | FeatureCapabilities.SaveImage | FeatureCapabilities.ShowConnectionForm;

        /// <summary>
        /// OmnicastIntegration support playback ability
        /// </summary>
        private const PlaybackCapabilities OmnicastIntegrationPlaybackCapabilities = PlaybackCapabilities.ExportClip |
                                                                                     PlaybackCapabilities.FastStepBack |
                                                                                     PlaybackCapabilities.FastStepForward |
                                                                                     PlaybackCapabilities.PlaybackBySequence |
                                                                                     PlaybackCapabilities.Playback |
                                                                                     PlaybackCapabilities.PlaybackBackup |
                                                                                     PlaybackCapabilities.StepBack |
                                                                                     PlaybackCapabilities.StepForward |
                                                                                     PlaybackCapabilities.PlaySpeed |
                                                                                     PlaybackCapabilities.RetrieveArchives |
                                                                                     PlaybackCapabilities.KeyframeOnlyPlayback |
                                                                                     PlaybackCapabilities.KeyframeOnlyReversePlayback |
                                                                                     PlaybackCapabilities.SkipHoles |
                                                                                     PlaybackCapabilities.ReportGapInVideo |
                                                                                     PlaybackCapabilities.ReversePlayback |
                                                                                     PlaybackCapabilities.Loop |
                                                                                     PlaybackCapabilities.EventList |
                                                                                     PlaybackCapabilities.PlaybackMotion | 
                                                                                     PlaybackCapabilities.RefreshTimeline;

        /// <summary>
        /// How often we query to check if the playback is on track with reality.  20s.
        /// </summary>
        private const int QuickSynchIntervalInSeconds = 20;

        /// <summary>
        /// Dispatcher every marshalled event and ViewSize change is pushed onto; readonly, so it
        /// cannot change after construction.
        /// </summary>
        private readonly Dispatcher m_mainWpfDispatcher;

        /// <summary>
        /// Only exposed as a copy through PlaybackSequencesList, so outside code never holds this
        /// list itself.
        /// </summary>
        private readonly List<IDateTimeRange> m_playbackSequenceRanges;

        /// <summary>
        /// Contains sequences query that are to be send later, we query one at a time.
        /// </summary>
        private readonly Queue<DateTimeRange> m_sequenceQueriesQueue;

        /// <summary>
        /// Contains all actions that should be executed after the player service is logged on.
        /// </summary>
        private readonly Queue<Action> m_toExecuteAfterLogon;

        /// <summary>
        /// Allow us to do multiple operation that requiered a seek, on the same seek.
        /// </summary>
        private Action m_actionToExecuteAfterSeek;

        /// <summary>
        /// Those archivers may contain the archives we are looking for.
        /// </summary>
        private List<Guid> m_archiversGuid;

        /// <summary>
        /// State that was present before we dropped the video (mostly painted it black)
        /// </summary>
        private PlayerState m_backupState;

        /// <summary>
        /// In the case we received a call to set the playstate before the first image rendered, 
        /// then we dropped into KFRO, we want to stay in that mode if we go a video rendering start.
        /// </summary>
        private PlayerState m_backupStateForRenderingStarted;

        private Guid? m_currentArchiver;

        private PlaybackSourceSwitch<Uri> m_currentArchiverSwitch;
            // NOTE: Might be null if we are currently switching between two archivers or not playing

        /// <summary>
        /// This field contains the last value wanted by the user.
        /// </summary>
        private float m_currentPlaySpeed;

        /// <summary>
        /// Changed only through State, so that PlayerStateChanged fires and NoCameraState stops
        /// playback.
        /// </summary>
        private PlayerState m_currentState;

        /// <summary>
        /// Indicates whether setting the timeline range was delayed.
        /// </summary>
        private bool m_delayedSetTimeLineRange;

        /// <summary>
        /// Indicates whether a disconnect occured.
        /// </summary>
        private bool m_disconnectOccured;

        /// <summary>
        /// When null, received frames are disposed in InvokeFrameReceived instead of being passed
        /// on.
        /// </summary>
        private EventHandler<EncodedFrameReceivedEventArgs> m_encodedFrameReceived;

        private EventHandler<FrameDecodedEventArgs> m_frameDecoded;

        private System.Drawing.Size m_frameSize;

        /// <summary>
        /// Logic state
        /// </summary>
        private InternalState m_internalState;

        private bool m_isDisposed;

        private bool m_isEngineInitialized;

        private bool m_isListeningAudio;

        /// <summary>
        /// Gets or sets a value indicating whether the mediaControl live mode is on.
        /// </summary>
        private bool m_isPlayingLiveStream;

        /// <summary>
        /// Indicates whether this.synchronizeWithMedia was already called.
        /// </summary>
        private bool m_isSynchronized;

        /// <summary>
        /// False if we are between streams (waiting before switching)
        /// </summary>
        private bool m_isPlaybackStreamStarted;

        /// <summary>
        /// Latest incoming frame timestamp
        /// </summary>
        private DateTime m_lastFrameReceived;

        private IDateTimeRange m_lastRequest;

        /// <summary>
        /// This field is the save place to store the last seek time.
        /// </summary>
        private DateTime m_lastSeekTime;

        /// <summary>
        /// Time of the latest synchronization.
        /// </summary>
        private DateTime m_latestSynchTime;

        /// <summary>
        /// True if a video image is being shown in the media control (if not, the media control is dark)
        /// </summary>
        private bool m_mediaAvailable;

        /// <summary>
        /// store mpc configuration for possible relaunching player
        /// </summary>
        private IMediaPlayerConfiguration m_mediaPlayerConfiguration;

        /// <summary>
        /// All usefull information from the Uri.
        /// </summary>
        private OmnicastUrlInformation m_omnicastConnectionInfos;

        private DateTime? m_openSequenceAfterTimelineRangeSet;

        private OmnicastPlayerWrapper m_outOfProcessPlayerWrapper;

        private bool m_pendingSetTimeLineRanges;

        private PlaybackSequenceListCache<Uri> m_playbackSequenceListCache;

        /// <summary>
        /// May be null; the code shown reads it only under m_lockDispose.
        /// </summary>
        private IOmnicastPlayer m_player;

        /// <summary>
        /// For the periodically sync, count the actions lined to the refresh.  
        /// </summary>
        private int m_queuedActionCount;

        /// <summary>
        /// Indicates whether a quick synch should be done on the next play.
        /// </summary>
        private bool m_quickSynchOnNextPlay;

        /// <summary>
        /// Timer used to verify that when we say we are playing, we are.
        /// </summary>
        private DispatcherTimer m_quickSyncTimer;

        /// <summary>
        /// We need to know when a video frame arrived in the render component to know
        /// when we are actually playing.
        /// </summary>
        private bool m_receivedRenderingStarted;

        /// <summary>
        /// Action used to reinitialize the renderer.
        /// </summary>
        private Action m_reinitializeRenderer;

        /// <summary>
        /// Represents if we need to play the video with the rbg rendererless output.
        /// </summary>
        private bool m_reinitializeWithRgbRenderlessOutput;

        /// <summary>
        /// May be null; the code shown reads it only under m_lockDispose.
        /// </summary>
        private InteropBitmapRenderer m_renderer;

        /// <summary>
        /// Render the video there
        /// </summary>
        private Canvas m_renderToContainer;

        /// <summary>
        /// User clicked on seek while playing
        /// </summary>
        private bool m_resumePlayingOnSeek;

        /// <summary>
        /// Contains the last date where seek was call, before opening the timeline range
        /// </summary>
        private DateTime m_seekTimeAfterOpenSequence;

        /// <summary>
        /// The user can already load the video (show the timeline) while the timeline is loading
        /// If the timeline is not finished, we want to remember to reopend the timeline once it's ready (spread out the network calls)
        /// </summary>
        private bool m_sequenceOpened;

        /// <summary>
        /// We use this to internaly know if we pressed the live button.
        /// </summary>
        private bool m_switchedToLive;

        /// <summary>
        /// Indicates that we switched from a live service to a playback service
        /// </summary>
        private bool m_switchedToPlayback;

        /// <summary>
        /// Set the limit of time we want in memory on the archiver.
        /// </summary>
        private DateTimeRange m_timeLineRange;

        private System.Threading.Timer m_timelineRangeTimer;

        private Uri m_uri;

        /// <summary>
        /// Size of the viewable area.
        /// </summary>
        private System.Drawing.Size m_viewableSize;

        /// <summary>
        /// Used to resize the image
        /// </summary>
        private Size m_viewSize;

        /// <summary>
        /// something tells you that the view window has changed. stored within this field.
        /// </summary>
        private Rectangle? m_viewWindow;

        /// <summary>
        /// True until the video first frame is being rendered
        /// </summary>
        private volatile bool m_waitForFirstFrame;

        /// <summary>
        /// Present when requesting to change the times lines ranges, so we do not send more than one query.
        /// </summary>
        private bool m_waitingForQueryResults;

        /// <summary>
        /// Unlike most raisers here, this one does not marshal to the main thread, so handlers run
        /// on the calling thread.
        /// </summary>
        private void InvokeAverageKeyFramesIntervalRefreshed(AverageKeyFramesIntervalRefreshedEventArgs e)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot cause a NullReferenceException.
            var handler = AverageKeyFramesIntervalRefreshed;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void InvokeBufferingWriteCapacityChanged(BufferingWriteCapacityChangedEventArgs e)
        {
            // Raised off the main WPF thread, the call is queued with BeginInvoke and this returns
            // at once; handlers then run later on the dispatcher and the caller never waits for
            // them. The same pattern is used by the other Invoke methods that check
            // NeedToRePushOnMainThread.
            if (this.NeedToRePushOnMainThread())
            {
                this.m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeBufferingWriteCapacityChanged(e)));
                return;
            }

            EventHandler<BufferingWriteCapacityChangedEventArgs> handler = this.BufferingWriteCapacityChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void InvokeEncodingTypeChanged(EncodingTypeChangedEventArgs e)
        {
            if (this.NeedToRePushOnMainThread())
            {
                this.m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeEncodingTypeChanged(e)));
                return;
            }

            EventHandler<EncodingTypeChangedEventArgs> handler = this.EncodingTypeChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void InvokeFrameReceived(EncodedFrameReceivedEventArgs e)
        {
            if (this.NeedToRePushOnMainThread())
            {
                this.m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeFrameReceived(e)));
                return;
            }

            //Since each engine will take ownership, we need to do this right here
            if (m_encodedFrameReceived != null)
            {
                m_encodedFrameReceived(this, e);
                return;
            }

            // With no subscriber nobody takes ownership, so the frame is released here instead of
            // being left undisposed.
            e.Dispose();
        }

        private void InvokeIpSourceConflictDetected(IEnumerable<IPEndPoint> addresses)
        {
            if (this.NeedToRePushOnMainThread())
            {
                this.m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeIpSourceConflictDetected(addresses)));
                return;
            }

            EventHandler<IpSourceConflictDetectedEventArgs> handler = this.IpSourceConflictDetected;

            if (handler != null)
            {
                // The event arguments are built on the main thread from the addresses captured
                // when the call was queued.
                handler(this, new IpSourceConflictDetectedEventArgs(addresses));
            }
        }

        private void InvokeIpSourceRefreshed(IpSourceRefreshedEventArgs e)
        {
            if (this.NeedToRePushOnMainThread())
            {
                this.m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeIpSourceRefreshed(e)));
                return;
            }

            EventHandler<IpSourceRefreshedEventArgs> handler = this.IpSourceRefreshed;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void InvokeLiveCachingDisabled(EventArgs e)
        {
            if (this.NeedToRePushOnMainThread())
            {
                this.m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeLiveCachingDisabled(e)));
                return;
            }

            EventHandler handler = this.LiveCachingDisabled;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Not marshalled: MotionDetected handlers run on whatever thread calls this.
        /// </summary>
        private void InvokeMotionDetected(MotionMapEventArgs e)
        {
            EventHandler<MotionMapEventArgs> handler = this.MotionDetected;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void InvokeMulticastIpSourceRefreshed(IpSourceRefreshedEventArgs e)
        {
            if (this.NeedToRePushOnMainThread())
            {
                this.m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeMulticastIpSourceRefreshed(e)));
                return;
            }

            EventHandler<IpSourceRefreshedEventArgs> handler = this.MulticastIpSourceRefreshed;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Not marshalled: NetworkTransportChanged handlers run on the calling thread.
        /// </summary>
        private void InvokeNetworkTransportChanged(EventArgs e)
        {
            EventHandler handler = this.NetworkTransportChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void InvokePlayOutBufferCacheNotBigEnough(EventArgs e)
        {
            if (this.NeedToRePushOnMainThread())
            {
                this.m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokePlayOutBufferCacheNotBigEnough(e)));
                return;
            }

            EventHandler handler = this.PlayOutBufferCacheNotBigEnough;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void InvokePlayOutBufferCacheOverflow(EventArgs e)
        {
            if (this.NeedToRePushOnMainThread())
            {
                this.m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokePlayOutBufferCacheOverflow(e)));
                return;
            }

            EventHandler handler = this.PlayOutBufferCacheOverflow;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void InvokeRtpPacketsLostRefreshed(RtpPacketsLostRefreshedEventArgs e)
        {
            if (this.NeedToRePushOnMainThread())
            {
                this.m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeRtpPacketsLostRefreshed(e)));
                return;
            }

            EventHandler<RtpPacketsLostRefreshedEventArgs> handler = this.RtpPacketsLostRefreshed;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void InvokeSwitchedFromLiveCacheToPlaybackCache(EventArgs e)
        {
            if (this.NeedToRePushOnMainThread())
            {
                this.m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeSwitchedFromLiveCacheToPlaybackCache(e)));
                return;
            }

            EventHandler handler = this.SwitchedFromLiveCacheToPlaybackCache;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void InvokeUnhandledException(UnhandledExceptionEventArgs e)
        {
            // Queued with BeginInvoke like the other events, so the code reporting the exception
            // does not wait for the handlers.
            if (this.NeedToRePushOnMainThread())
            {
                this.m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeUnhandledException(e)));
                return;
            }

            UnhandledExceptionEventHandler handler = this.UnhandledException;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void InvokeStreamingStatusChange(StreamingConnectionStatusChangeEventArgs e)
        {
            if (this.NeedToRePushOnMainThread())
            {
                this.m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeStreamingStatusChange(e)));
                return;
            }

            EventHandler<StreamingConnectionStatusChangeEventArgs> handler = this.StreamingStatusChange;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion
    }
}
