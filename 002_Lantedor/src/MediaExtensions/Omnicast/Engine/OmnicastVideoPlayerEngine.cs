/*
 * Wraps an Omnicast player adapter so that it satisfies the IVideoPlayerEngine contract. Callbacks
 * from the adapter, such as frames, playback states, proxy logon and camera blocking, are turned
 * into PlayerState and StreamingConnectionStatus changes and raised as this engine's events.
 * Commands like Pause, Seek, PlayLive, Resume and SetTimeLineRange go through
 * ExecuteNowOrOnceLoggedOn. That method runs a command at once when the proxy is logged on;
 * otherwise it queues the command and starts an asynchronous logon, and OnProxyLoggedOn later
 * drains the queue in order. A sequence engine holds the archive sequence list and the timeline,
 * and decides when a seek or a new frame needs a switch to another archiver. Initialize, reached
 * through InitializeAsync on the media thread, parses the stream URI, creates the data sink and
 * attaches the adapter's events, so it has to run before commands can take effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Codec;
using Lantedor.Concurrency;
using Lantedor.Diagnostics.Logging;
using Lantedor.Media;
using Lantedor.Media.Activities;
using Lantedor.Media.BlockingCamera;
using Lantedor.Media.Common;
using Lantedor.Media.Core;
using Lantedor.Media.Core.Timing;
using Lantedor.Media.Diagnostics;
using Lantedor.Media.Diagnostics.Redirection;
using Lantedor.Media.Events;
using Lantedor.Media.Objects;
using Lantedor.Media.Video;
using Lantedor.MediaExtensions.Omnicast.OutOfProcessComponents;
using Lantedor.Network;
using Lantedor.Omnicast.Sdk.Events;
using Lantedor.Omnicast.Sdk.Types;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Telnet.Interop;
using Lantedor.Utils;
using Lantedor.VideoSurveillance.Common;
using Task = System.Threading.Tasks.Task;

namespace Lantedor.MediaExtensions.Omnicast.Engine
{
    /// <summary>
    /// The State and StreamingConnectionStatus setters raise their events only when the value
    /// really changes, with a few exceptions described below, so the handlers in this class can
    /// assign them freely without flooding subscribers.
    /// </summary>
    internal sealed class OmnicastVideoPlayerEngine : IVideoPlayerEngine
    {
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
        /// <summary>
        /// Events declared with empty add and remove accessors throw subscribers away, so their
        /// handlers never run. The field-like events further down are the ones this class actually
        /// raises.
        /// </summary>
        public event EventHandler<AverageKeyFramesIntervalRefreshedEventArgs> AverageKeyFramesIntervalRefreshed
        {
            add { }
            remove { }
        }

        public event EventHandler<BitRateRefreshedEventArgs> BitRateRefreshed;

        public event EventHandler<BlockCameraUpdatedEventArgs> BlockCameraUpdated;

        public event EventHandler<BufferingProgressChangedEventArgs> BufferingProgressChanged;

        public event EventHandler<BufferingWriteCapacityChangedEventArgs> BufferingWriteCapacityChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<DecodingModeChangeEventArgs> DecodingModeChange;

        public event EventHandler<EncodingTypeChangedEventArgs> EncodingTypeChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<ImageTransformationInfoEventArgs> ImageTransformationInfoReceived
        {
            add { }
            remove { }
        }

        public event EventHandler<IpSourceConflictDetectedEventArgs> IpSourceConflictDetected
        {
            add { }
            remove { }
        }

        public event EventHandler<IpSourceRefreshedEventArgs> IpSourceRefreshed
        {
            add { }
            remove { }
        }

        public event EventHandler<LensDiscoveredEventArgs> LensDiscovered
        {
            add { }
            remove { }
        }

        public event EventHandler<StreamControllerEventArgs> StreamControllerEventRaised
        {
            add { }
            remove { }
        }

        public event EventHandler LivePlaybackModeToggled;

        public event EventHandler<MotionMapEventArgs> MotionDetected
        {
            add { }
            remove { }
        }

        public event EventHandler<IpSourceRefreshedEventArgs> MulticastIpSourceRefreshed
        {
            add { }
            remove { }
        }

        public event EventHandler NetworkTransportChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<PlaybackBufferEventArgs> PlaybackBufferReady
        {
            add { }
            remove { }
        }

        public event EventHandler<PlaybackSequenceListRetrievedEventArgs> PlaybackSequenceListRetrieved;

        public event EventHandler<PlayerStateChangedEventArgs> PlayerStateChanged;

        public event EventHandler<RtpPacketsLostRefreshedEventArgs> RtpPacketsLostRefreshed
        {
            add { }
            remove { }
        }

        public event EventHandler Started;

        public event EventHandler<StreamingConnectionStatusChangeEventArgs> StreamingStatusChange;

        public event EventHandler<EventArgs<StreamInformation>> StreamStatisticsReceived
        {
            add { }
            remove { }
        }

        public event UnhandledExceptionEventHandler UnhandledException
        {
            add { }
            remove { }
        }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member

        /// <summary>
        /// These capability flag sets are fixed for this integration and are returned unchanged by
        /// the matching properties, whatever stream is connected.
        /// </summary>
        private const StatisticsCapabilities OmnicastIntegrationAvailableStatistics = (StatisticsCapabilities)116;

        private const EventCapabilities OmnicastIntegrationEventCapabilities = (EventCapabilities)1520;

        private const FeatureCapabilities OmnicastIntegrationFeatureCapabilities = (FeatureCapabilities)1238;

        private const PlaybackCapabilities OmnicastIntegrationPlaybackCapabilities = (PlaybackCapabilities)311003;

        #region Fields
        internal enum InternalEngineState
        {
            PlayForward = 0,
            PlayBackward = 1,
            Paused = 2,
        }

        private readonly ILogger m_logger;
        /// <summary>
        /// Created once in the constructor and kept across reinitializations. Its event handlers
        /// therefore have to be detached before they are attached again.
        /// </summary>
        private readonly OmnicastPlayerAdapter m_player;
        /// <summary>
        /// Owns the playback sequence list and the timeline range, and decides on archiver
        /// switches. Its sequence-list event is subscribed in the constructor and unsubscribed in
        /// Dispose.
        /// </summary>
        private readonly OmnicastSequenceEngine m_sequenceEngine;
        /// <summary>
        /// Static, so GetBufferBoundaries hands back the same list object from every engine
        /// instance.
        /// </summary>
        private static readonly List<IDateTimeRange> s_bufferBoundaries = new List<IDateTimeRange>();
        /// <summary>
        /// Commands issued before the proxy is logged on. OnProxyLoggedOn runs them in FIFO order,
        /// and OnProxyLogOnFailed discards them.
        /// </summary>
        private readonly Queue<Action> m_toExecuteAfterLogon;
        /// <summary>
        /// Latch for SendBlockingUpdate. Nothing in this class resets it, so the initial blocking
        /// update is raised at most once per engine.
        /// </summary>
        private bool m_blockingUpdateSent;
        /// <summary>
        /// Set by the camera-blocked callback. While it is true, the StreamingConnectionStatus
        /// setter accepts only VideoCameraRealTimeBlocked. OnCameraUnblocked and
        /// Seek(SeekParameters) clear it.
        /// </summary>
        private bool m_isBlocked;
        private PlayerState m_currentState;
        private OmnicastDataSink m_dataSink;
        /// <summary>
        /// Set on proxy log off. The next successful logon clears it and restarts live video if the
        /// engine was in live mode.
        /// </summary>
        private bool m_disconnectOccured;
        private bool m_isDisposed;
        private bool m_isEngineInitialized;
        private bool m_isListeningAudio;
        private bool m_isPlayingLiveStream;
        private DateTime m_lastFrameReceived;
        private IMediaPlayerConfiguration m_mediaPlayerConfiguration;
        private OmnicastUrlInformation m_omnicastConnectionInfos;
        /// <summary>
        /// Once set it stays true. It stops a second RGB renderless reinitialization and is passed
        /// to the player's Initialize call.
        /// </summary>
        private bool m_reinitializeWithRgbRenderlessOutput;
        private Uri m_uri;
        /// <summary>
        /// Records whether a timeline range has been applied. Until it is, Seek installs a default
        /// range around the seek time.
        /// </summary>
        private bool m_isTimelineRangeSetOnce;
        private StreamingConnectionStatus m_streamingConnectionStatus;
        #endregion

        #region Properties
        /// <inheritdoc />
        public TimeSpan AverageKeyFramesInterval => TimeSpan.Zero;

        internal Uri Uri
        {
            get => m_uri;

            // Parsing the URI here keeps m_omnicastConnectionInfos (camera GUID and stream usage)
            // in step with it. The assigned value must not be null, because ToString is called on
            // it.
            set
            {
                m_uri = value;
                m_omnicastConnectionInfos = OmnicastUrlInformation.Parse(m_uri.ToString());
            }
        }

        private Guid AudioEncoderGuid { get; set; }

        /// <inheritdoc />
        public double BitRate { get; private set; }

        /// <inheritdoc />
        public EncodingType EncodingType => EncodingType.Undetermined;

        /// <inheritdoc />
        public ErrorDetails ErrorDetails { get; internal set; }

        /// <inheritdoc />
        public EventCapabilities EventCapabilities => OmnicastIntegrationEventCapabilities;

        /// <inheritdoc />
        public FeatureCapabilities FeatureCapabilities => OmnicastIntegrationFeatureCapabilities;

        /// <inheritdoc />
        public IPEndPoint IpSource => new IPEndPoint(IPAddress.None, 0);

        /// <inheritdoc />
        public Generation LastGeneration { get; private set; }

        /// <inheritdoc />
        public bool IsEngineInitialized => m_isEngineInitialized;

        /// <inheritdoc />
        public void SetLiveCaching(bool isEnabled)
        {
        }

        /// <inheritdoc />
        public bool IsMotionDetectionEnabled
        {
            get
            {
                return false;
            }

            set
            {
                // Motion detection is not available: reading the property always gives false, and
                // any assignment throws.
                throw new InvalidOperationException("Cannot use motion detection on the omnicast extension.");
            }
        }

        /// <inheritdoc />
        public bool IsPaused { get; private set; }

        /// <inheritdoc />
        public bool IsPlayingInLiveCache => false;

        /// <inheritdoc />
        public bool IsPlayingLiveStream
        {
            get => m_isPlayingLiveStream;

            private set
            {
                // Only a real toggle raises LivePlaybackModeToggled, so assigning the same value
                // again has no effect.
                if (value == m_isPlayingLiveStream)
                {
                    return;
                }

                m_isPlayingLiveStream = value;
                LivePlaybackModeToggled.Raise(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc />
        public DateTime LastRenderedFrameTime => m_lastFrameReceived;

        /// <inheritdoc />
        public MediaContext MediaContext { get; set; }

        /// <inheritdoc />
        public PlayerMode Mode => PlayerMode.OmnicastUnit | PlayerMode.VolatileDevice;

        /// <inheritdoc />
        public MotionDetectionConfiguration MotionDetectionConfig
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        /// <inheritdoc />
        public IPEndPoint MulticastIpSource => null;

        /// <inheritdoc />
        public int NetworkCommandsTimeout { get; set; }

        /// <inheritdoc />
        public NetworkTransport NetworkTransport => NetworkTransport.Tcp | NetworkTransport.Udp | NetworkTransport.Secure;

        /// <inheritdoc />
        public PlaybackCapabilities PlaybackCapabilities => OmnicastIntegrationPlaybackCapabilities;

        /// <inheritdoc />
        public List<IDateTimeRange> PlaybackSequencesList => m_sequenceEngine.PlaybackSequencesList;

        /// <inheritdoc />
        public PlaySpeed PlaySpeed
        {
            get => m_player.PlaySpeed;
            set => InternalSetPlaySpeed(value);
        }

        /// <summary>
        /// Rebuilt from the adapter's resolution on each read, so the caller gets a fresh
        /// Resolution value.
        /// </summary>
        public Resolution RenderingResolution => new Resolution(m_player.RenderingResolution.Width, m_player.RenderingResolution.Height);

        /// <summary>
        /// Set by EndPlayback and consumed by InternalSeek. InternalSeek calls Play after seeking
        /// so that playback resumes from the paused end state, then clears the flag.
        /// </summary>
        private bool m_pausedBecauseEndOfPlayback;

        /// <summary>
        /// Pauses the adapter, or queues the pause until logon, without setting IsPaused or leaving
        /// live mode, unlike Pause().
        /// </summary>
        public void EndPlayback()
        {
            m_pausedBecauseEndOfPlayback = true;
            m_logger.TraceInformation("EndPlayback()");
            ExecuteNowOrOnceLoggedOn(() => m_player.Pause());
        }

        /// <inheritdoc />
        public void ForceNoVideo()
        {
        }

        /// <inheritdoc />
        public IDataSink Sink
        {
            get { return m_player?.Sink; }
        }

        /// <inheritdoc />
        public PlayerState State
        {
            get
            {
                return m_currentState;
            }

            internal set
            {
                // A repeated state is dropped unless IsPlaybackImpossible(true) holds for it. In
                // that case PlayerStateChanged is raised again, with the same value as both the
                // previous and the new state.
                if (m_currentState == value && !value.IsPlaybackImpossible(true))
                {
                    return;
                }

                var previousState = m_currentState;
                m_currentState = value;
                // Entering Closed stops the player and the sequence engine before subscribers hear
                // about it. Stop leaves the state alone because it is already Closed.
                if (m_currentState == PlayerState.Closed)
                {
                    Stop();
                }

                PlayerStateChanged.Raise(this, new PlayerStateChangedEventArgs(value, previousState));
            }
        }

        /// <inheritdoc />
        public StatisticsCapabilities StatisticsCapabilities => OmnicastIntegrationAvailableStatistics;

        /// <inheritdoc />
        public Resolution StreamResolution => new Resolution(m_player.StreamResolution.Width, m_player.StreamResolution.Height);

        /// <inheritdoc />
        public StreamingConnectionStatus StreamingConnectionStatus
        {
            get
            {
                return m_streamingConnectionStatus;
            }

            private set
            {
                if (m_streamingConnectionStatus == value)
                {
                    return;
                }

                // While the camera is blocked, every status except the blocked one is ignored.
                // Because of this, OnCameraBlocked sets m_isBlocked before assigning the status,
                // and OnCameraUnblocked clears it before assigning one.
                if (m_isBlocked && value != StreamingConnectionStatus.VideoCameraRealTimeBlocked)
                {
                    return;
                }

                m_streamingConnectionStatus = value;
                StreamingStatusChange.Raise(this, new StreamingConnectionStatusChangeEventArgs(value));
            }
        }

        /// <inheritdoc />
        public IDateTimeRange TimeLineRange => m_sequenceEngine.TimeLineRange;

        /// <inheritdoc />
        public System.Windows.Size ViewSize { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="OmnicastVideoPlayerEngine"/> class.
        /// </summary>
        public OmnicastVideoPlayerEngine()
        {
            // The queue is created before the adapter, because the adapter is given this engine
            // and logon callbacks may use the queue.
            m_toExecuteAfterLogon = new Queue<Action>();
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
            m_player = new OmnicastPlayerAdapter(this);
            m_sequenceEngine = new OmnicastSequenceEngine(this, m_player);
            // Re-raises the sequence engine's list as this engine's PlaybackSequenceListRetrieved.
            // Dispose removes this subscription.
            m_sequenceEngine.PlaybackSequenceListRetrieved += OnPlaybackSequenceListRetrieved;
        }

        #region Methods
        /// <inheritdoc />
        public void Dispose()
        {
            // Dispose is idempotent. The sequence engine is stopped and unsubscribed before the
            // adapter is disposed, so it makes no more calls into a disposed player.
            if (m_isDisposed)
            {
                return;
            }

            m_sequenceEngine.Stop();
            m_sequenceEngine.PlaybackSequenceListRetrieved -= OnPlaybackSequenceListRetrieved;
            m_sequenceEngine.Dispose();
            DetachEvents();

            m_player.Dispose();
            if (m_dataSink != null)
            {
                m_dataSink.BufferStateChange -= OnSinkBufferStateChanged;
                m_dataSink.Dispose();
            }

            // Undoes the registration made in Initialize, so the shared running-player registry no
            // longer refers to a disposed engine.
            RunningOmnicastVideoPlayer.Instance.Remove(this);
            m_mediaPlayerConfiguration = null;
            m_isDisposed = true;
        }

        public void OnDecodingModeChange(DecodingModeChangeEventArgs e)
        {
            DecodingModeChange?.Invoke(this, e);
        }

        private void OnBitRateReceived(object sender, BitRateReceivedEventArgs e)
        {
            // The adapter reports kbit/s, as the FromKBitsPerSecond call shows. BitRate keeps that
            // value times 1024, so 512 becomes 524288.
            BitRate = e.BitRate * 1024;
            BitRateRefreshed.Raise(this, new BitRateRefreshedEventArgs(Lantedor.Network.BitRate.FromKBitsPerSecond(e.BitRate)));
        }

        private void OnCameraBlocked(object sender, EventArgs e)
        {
            // Set before the status assignment below, so that VideoCameraRealTimeBlocked passes
            // the blocked filter in the setter.
            m_isBlocked = true;
            BlockCameraUpdated.Raise(this, new BlockCameraUpdatedEventArgs(new MediaBlockingConfiguration(true), true));
            StreamingConnectionStatus = StreamingConnectionStatus.VideoCameraRealTimeBlocked;
        }

        private void OnCameraUnblocked(object sender, EventArgs e)
        {
            // The old flag is captured first because it is cleared right away, and it is cleared
            // before Connected is assigned so the status filter no longer rejects it.
            bool wasBlocked = m_isBlocked;

            m_isBlocked = false;
            BlockCameraUpdated.Raise(this, new BlockCameraUpdatedEventArgs(new MediaBlockingConfiguration(false), true));

            // Connected is reported only when the current player state is playable. Otherwise the
            // status is left for other callbacks to set.
            if (m_currentState.IsPlayable())
            {
                StreamingConnectionStatus = StreamingConnectionStatus.Connected;
            }

            // The live feed on the sink is restarted only on a real blocked-to-unblocked
            // transition, not on a repeated unblock notification.
            if (wasBlocked)
            {
                ((OmnicastDataSink)Sink).PlayLive();
            }
        }

        private void OnSinkBufferStateChanged(object sender, BufferStateChangedEventArgs e)
        {
            // The sink's callback is moved onto the media thread, where state changes are made.
            // Buffer states not listed in the switch leave the state unchanged.
            MediaContext.ExecuteOnMediaThread(() =>
                {
                    m_logger.TraceDebug("OnSinkBufferStateChanged -> " + e.State);

                    switch (e.State)
                    {
                        case BufferState.Buffering:
                            State = PlayerState.Buffering;
                            break;
                        case BufferState.BufferingBuffered:
                            State = PlayerState.BufferingBuffered;
                            break;
                        case BufferState.Playing:
                            // Direction comes from the current play speed, so a sink reporting
                            // Playing during reverse playback gives PlayingBackward.
                            State = PlaySpeed.IsForward ? PlayerState.PlayingForward : PlayerState.PlayingBackward;
                            break;
                        case BufferState.PlayingPaused:
                            State = PlayerState.Stalled;
                            break;
                    }
                });
        }

        private void OnLiveVideoStarted(object sender, EventArgs e)
        {
            Started.Raise(this, EventArgs.Empty);
        }

        private void OnLiveVideoStopped(object sender, EventArgs e)
        {
            // Only live streaming reacts to the end of live video. During archive playback the
            // stop is ignored here.
            if (IsPlayingLiveStream)
            {
                StreamingConnectionStatus = StreamingConnectionStatus.Undefined;
                State = PlayerState.Opened;
            }
        }

        private void OnNetworkChannelClosed(object sender, EventArgs e)
        {
            m_logger.TraceInformation("The connection with the currently streaming archiver was closed.");
            // The engine goes to Stalled and the sequence engine is reset, so the next seek or
            // frame can reopen a sequence on a reachable archiver.
            State = PlayerState.Stalled;
            m_sequenceEngine.ResetAfterConnectionClosed();
        }

        private void OnOmnicastFrameReceived(object sender, FrameReceivedEventArgs e)
        {
            // The frame time is stored before the archiver check, so LastRenderedFrameTime is
            // current even when the method returns early below.
            m_lastFrameReceived = e.FrameTime;
            PlaybackState omnicastState = m_player.State;

            // When the frame triggers an archiver switch, its buffering value is not interpreted.
            if (m_sequenceEngine.CheckArchiverSwitch(e.FrameTime, false))
            {
                return;
            }

            // A buffering value of -1, or 0 while the player is paused, means no buffering is in
            // progress, and a Buffering state gives way to the playing state. Any other value is
            // progress: for example, 40 sets Buffering and raises BufferingProgressChanged(40).
            if (e.Buffering == -1 || (omnicastState == PlaybackState.Paused && e.Buffering == 0))
            {
                if (State == PlayerState.Buffering)
                {
                    State = GetPlayingState();
                }
            }
            else
            {
                State = PlayerState.Buffering;
                BufferingProgressChanged.Raise(this, new BufferingProgressChangedEventArgs(e.Buffering));
            }
        }

        private void OnPlaybackRenderingStarted(object sender, EventArgs e)
        {
            Started.Raise(this, EventArgs.Empty);

            // Connected is reported only when rendering starts in a running state, so a stopped or
            // closed engine keeps its status.
            if (State.IsRunning())
            {
                StreamingConnectionStatus = StreamingConnectionStatus.Connected;
            }
        }

        private void OnPlaybackSequenceListRetrieved(object sender, PlaybackSequenceListRetrievedEventArgs e)
        {
            PlaybackSequenceListRetrieved.Raise(this, e);
        }

        private void OnProxyLoggedOff(object sender, EventArgs e)
        {
            // In archive mode the player is paused so it stops at the current position. Setting
            // Closed then runs Stop through the State setter, and the flag below lets the next
            // logon resume live video.
            if (!IsPlayingLiveStream)
            {
                m_player.Pause();
            }

            ErrorDetails = new ErrorDetails(ErrorCode.ExtensionConnectionError, (int)RedirectionMessage.UnknownError);
            State = PlayerState.Closed;
            m_disconnectOccured = true;
        }

        private void OnProxyLoggedOn(object sender, EventArgs e)
        {
            // A closed engine ignores a late logon, and its queued actions stay in the queue
            // without running.
            if (State == PlayerState.Closed)
            {
                return;
            }

            // Opened is set before draining, so queued actions run against an opened engine and
            // may move it on to other states.
            State = PlayerState.Opened;
            while (m_toExecuteAfterLogon.Count > 0)
            {
                Action action = m_toExecuteAfterLogon.Dequeue();
                action();
            }

            m_sequenceEngine.OnProxyLoggedOn();
            // After a disconnect, the live feed is restarted for the camera taken from the URI,
            // but only if the engine was in live mode.
            if (m_disconnectOccured)
            {
                m_disconnectOccured = false;
                if (IsPlayingLiveStream)
                {
                    m_player.StartLiveVideo(m_omnicastConnectionInfos.CameraGuid);
                }
            }

            // Only a ServerOffline error is cleared by a successful logon. Other errors are kept.
            if (ErrorDetails != null && ErrorDetails.Code == ErrorCode.ServerOffline)
            {
                ErrorDetails = null;
            }
        }

        private void OnProxyLogOnFailed(object sender, EventArgs e)
        {
            if (!IsPlayingLiveStream)
            {
                m_player.Pause();
            }

            m_sequenceEngine.OnProxyLogOnFailed();

            // Queued commands are discarded, so a later logon does not replay commands from the
            // failed attempt.
            m_toExecuteAfterLogon.Clear();
            ErrorDetails = new ErrorDetails(ErrorCode.ExtensionConnectionError, (int)RedirectionMessage.UnknownError);
            State = PlayerState.Closed;
        }

        private void OnReinitWithRgbRenderlessOutputNeeded(object sender, EventArgs e)
        {
            // The reinitialization runs at most once per engine. It stops playback and calls
            // Initialize again with the stored configuration and the RGB renderless flag set.
            if (!m_reinitializeWithRgbRenderlessOutput)
            {
                m_reinitializeWithRgbRenderlessOutput = true;
                Stop();
                Initialize(m_mediaPlayerConfiguration);
            }
        }

        private void OnUnitPlaybackUnavailable(object sender, UnitPlaybackUnavailableEventArgs e)
        {
            ErrorDetails = new ErrorDetails(ErrorCode.RecorderUnavailable);
            // A recorder being unavailable closes the engine, and Closed in turn stops the player
            // through the State setter.
            State = PlayerState.Closed;
        }

        private void OnVideoPlayerStateChanged(object sender, VideoPlaybackStateChangedEventArgs e)
        {
            m_logger.TraceInformation("OnVideoPlayerStateChanged - CurrentState: {0}, NewState: {1}, IsPaused: {2}", State, e.State, IsPaused);

            // When the engine is not paused, these player states map directly: smooth reverse
            // becomes Rewinding, and the others become Playing.
            if (!IsPaused)
            {
                if (e.State == PlaybackState.Initializing
                    || e.State == PlaybackState.ForwardFrameByFramePlaying
                    || e.State == PlaybackState.BackwardSmoothReversePlaying
                    || e.State == PlaybackState.BackwardFrameByFramePlaying)
                {
                    ErrorDetails = null;
                    if (e.State == PlaybackState.BackwardSmoothReversePlaying)
                    {
                        State = PlayerState.Rewinding;
                    }
                    else
                    {
                        State = PlayerState.Playing;
                    }

                    return;
                }
            }

            if (e.State == PlaybackState.Paused)
            {
                ErrorDetails = null;
                // A player pause means Paused only when the user paused. Otherwise, for example
                // when frame-by-frame stepping stops, the engine keeps reporting a playing state
                // in the current direction.
                State = IsPaused ? PlayerState.Paused : PlaySpeed.IsForward ? PlayerState.PlayingForward : PlayerState.PlayingBackward;
            }
            else if (e.State == PlaybackState.WaitingForHostResponse)
            {
                ErrorDetails = null;
                State = PlayerState.Opened;
            }
            else if (e.State == PlaybackState.ComradeServerDownAfterTimeout)
            {
                // This state clears the error without changing the player state.
                ErrorDetails = null;
            }
            else if (e.State == PlaybackState.UnknownState)
            {
                ErrorDetails = new ErrorDetails(ErrorCode.Unknown, (int)RedirectionMessage.InvalidPlaybackState);
                State = PlayerState.Closed;
            }
            else if (e.State == PlaybackState.EndOfPlaybackFile)
            {
                ErrorDetails = null;

                // At the end of a file, the sequence engine first tries to continue on another
                // archiver. Only when no switch happens does the engine report PlayingBackward.
                if (m_sequenceEngine.CheckArchiverSwitch(LastRenderedFrameTime, true))
                {
                    return;
                }

                State = PlayerState.PlayingBackward;
            }
            else if (e.State == PlaybackState.BeginOfPlaybackFile)
            {
                ErrorDetails = null;
                // Same as the end-of-file case: an archiver switch takes priority, and otherwise
                // the engine reports PlayingForward.
                if (m_sequenceEngine.CheckArchiverSwitch(LastRenderedFrameTime, true))
                {
                    return;
                }

                State = PlayerState.PlayingForward;
            }
        }

        private void OnVirtualCameraNoOutputReceived(object sender, VirtualCameraNoOutputReceivedEventArgs e)
        {
            // The notification can concern another camera, so only the camera from this engine's
            // URI changes the status.
            if (e.CameraGuid == m_omnicastConnectionInfos.CameraGuid)
            {
                StreamingConnectionStatus = StreamingConnectionStatus.OutputDisabled;
            }
        }

        /// <summary>
        /// Cleanup the resources used by omnicast player.
        /// </summary>
        public static void CleanupResources()
        {
            ExternalOmnicastControlsFactory.CleanupResources();
        }

        /// <inheritdoc />
        public Task<string> GetStreamingStatusAsync()
        {
            // Always completes at once with a serialized error status, because status inquiry is
            // not offered for these streams.
            return Task.FromResult(StreamingStatusWrapper.FromError("Streaming status inquiry is not supported for federated Omnicast streams").Serialize());
        }

        /// <inheritdoc />
        public async Task InitializeAsync(IMediaPlayerConfiguration configuration)
        {
            // Continues on the media thread, so Initialize and the state events it raises run
            // there.
            await configuration.MediaContext.MediaThread;

            Initialize(configuration);
        }

        /// <inheritdoc />
        public IAsyncResult BeginSetViewWindow(IViewWindow window, AsyncCallback callback, object state)
        {
            // View windows are not supported. The result completes synchronously with false, and
            // EndSetViewWindow returns that false.
            var result = new AsyncResult<bool>(callback, state);
            result.Complete(false);
            return result;
        }

        /// <inheritdoc />
        public void ClearViewWindow()
        {
        }

        /// <inheritdoc />
        public void ConfigureAdditionalParameter(string name, object value)
        {
        }

        /// <inheritdoc />
        public void ControlPtz(VideoSurveillance.StreamProvider.Ptz.PtzCommand ptzCommand)
        {
            m_player.ControlPtz(ptzCommand);
        }

        /// <inheritdoc />
        public IEnumerator<IContinuation> DisposeCallflow()
        {
            // The context id is read before Dispose clears the configuration, so it can still be
            // named in a warning logged from the worker thread.
            var context = m_mediaPlayerConfiguration == null ? "<unknown>" : m_mediaPlayerConfiguration.MediaContext.ContextId;
            // Dispose runs on the thread pool and the callflow ends at once through yield break,
            // without waiting. The logger is disposed in finally, after any warning has been
            // written.
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    Dispose();
                }
                catch (Exception ex)
                {
                    m_logger.TraceWarning(ex, "Error on dispose of {0}...", context);
                }
                finally
                {
                    ((IDisposable)m_logger).Dispose();
                }
            });

            yield break;
        }

        /// <inheritdoc />
        public bool EndSetViewWindow(IAsyncResult asyncResult)
        {
            return ((AsyncResult<bool>)asyncResult).EndInvoke();
        }

        /// <inheritdoc />
        public List<IDateTimeRange> GetBufferBoundaries()
        {
            return s_bufferBoundaries;
        }

        internal bool IsSequenceChange(DateTime timestamp)
        {
            return m_sequenceEngine.IsSequenceChange(timestamp);
        }

        /// <inheritdoc />
        public IDateTimeRange GetSequence(DateTime frameTimestamp)
        {
            return m_sequenceEngine.GetSequence(frameTimestamp);
        }

        /// <inheritdoc />
        public void Pause()
        {
            m_logger.TraceInformation("Pause()");
            // Live mode and the paused flag change at once, even when the player call is queued
            // until logon.
            IsPlayingLiveStream = false;
            IsPaused = true;

            ExecuteNowOrOnceLoggedOn(() => m_player.Pause());
        }

        /// <inheritdoc />
        public void PlayLive()
        {
            // Any non-closed state becomes Opened. A closed engine stays closed but still records
            // live mode, so a later logon can start the feed.
            if (State != PlayerState.Closed)
            {
                State = PlayerState.Opened;
            }

            IsPlayingLiveStream = true;
            IsPaused = false;
            // The sequence engine switches synchronously, while the player work below may wait for
            // logon.
            m_sequenceEngine.SwitchToLive();
            m_logger.TraceInformation("PlayLive()");

            ExecuteNowOrOnceLoggedOn(() =>
            {
                // Archive playback is stopped and its sequence closed before the live feed starts.
                m_player.StopPlayback();
                m_player.CloseSequence();

                try
                {
                    // Live audio starts only if audio was enabled and an audio-in stream supplied
                    // an encoder GUID.
                    if (m_isListeningAudio && AudioEncoderGuid != Guid.Empty)
                    {
                        m_player.StartListeningLiveAudio(AudioEncoderGuid);
                    }

                    StreamingConnectionStatus = StreamingConnectionStatus.WaitingForHostResponse;
                    m_player.StartLiveVideo(m_omnicastConnectionInfos.CameraGuid);

                    SendBlockingUpdate();
                }
                catch (Exception e)
                {
                    // If the live start fails, the engine closes with CameraUnreachable and the
                    // play speed is not reset.
                    m_logger.TraceWarning(e, "An exception occurred while trying to start the live video feed from Omnicast");

                    ErrorDetails = new ErrorDetails(ErrorCode.ExtensionConnectionError, (int)RedirectionMessage.CameraUnreachable);
                    State = PlayerState.Closed;
                    return;
                }

                // The speed goes through InternalSetPlaySpeed, which ignores it when it is within
                // 0.005 of the adapter's current speed.
                PlaySpeed = PlaySpeed.Normal;
            });
        }

        /// <inheritdoc />
        public void PlayNextFrame()
        {
            m_logger.TraceInformation("PlayNextFrame()");
            // Frame stepping works only on recorded video and throws in live mode.
            if (IsPlayingLiveStream)
            {
                throw new NotSupportedException("Cannot PlayNextFrame live video. Buffering needs to be enabled.");
            }

            m_logger.TraceInformation("Seek to next frame");
            // The sequence engine checks from the last rendered frame whether stepping crosses to
            // another archiver before the adapter steps.
            m_sequenceEngine.FindArchiverSwitch(LastRenderedFrameTime);
            m_player.SeekNextFrame();
        }

        /// <inheritdoc />
        public void PlayPreviousFrame()
        {
            m_logger.TraceInformation("PlayPreviousFrame()");
            if (IsPlayingLiveStream)
            {
                throw new NotSupportedException("Cannot PlayPreviousFrame live video. Buffering needs to be enabled.");
            }

            m_logger.TraceInformation("Seek to previous frame");

            m_sequenceEngine.FindArchiverSwitch(LastRenderedFrameTime);

            // Stepping backward seeks to the previous key frame.
            m_player.SeekPreviousKeyFrame();
        }

        /// <inheritdoc />
        public void Resume()
        {
            m_logger.TraceInformation("ResumePlaying()");

            // InternalPlay clears IsPaused only when it runs, so while logon is pending the engine
            // still reports paused.
            ExecuteNowOrOnceLoggedOn(InternalPlay);
        }

        /// <inheritdoc />
        public void Seek(DateTime time, Generation generation)
        {
            Seek(time, generation, Guid.Empty);
        }

        /// <inheritdoc />
        public void Seek(SeekParameters seekParameters)
        {
            // Clears the blocked flag so later status updates are no longer filtered. The speed is
            // applied before the seek because OpenSequence and the boundary clamp both depend on
            // its direction.
            m_isBlocked = false;
            PlaySpeed = seekParameters.PlaySpeed;

            Seek(seekParameters.SeekTime, seekParameters.Generation, Guid.Empty);
        }

        /// <inheritdoc />
        public void SetLastRenderedTime(DateTime frameTime)
        {
            // Queued to the media thread. A first rendered frame in a non-running state moves the
            // engine to its playing state and reports Connected.
            MediaContext.QueueOnMediaThread(() =>
            {
                if (!State.IsRunning())
                {
                    State = GetPlayingState();
                    StreamingConnectionStatus = StreamingConnectionStatus.Connected;
                }

                m_player.SetLastRenderedTime(frameTime);

                m_lastFrameReceived = frameTime;
                // Tells the sequence engine that the playback stream has begun delivering frames.
                m_sequenceEngine.PlaybackStreamStarted = true;
            });
        }

        /// <summary>
        /// Maps the paused flag and direction to a state. A running engine gives Playing going
        /// forward and Rewinding in reverse, and a paused one gives Paused whatever the direction.
        /// </summary>
        private PlayerState GetPlayingState()
        {
            return !IsPaused
                ? PlaySpeed.IsForward ? PlayerState.Playing : PlayerState.Rewinding
                : PlayerState.Paused;
        }

        /// <inheritdoc />
        public void SetTimeLineRange(DateTime begin, DateTime end)
        {
            // The flag is set only when the action runs, so a range queued before logon does not
            // yet stop Seek from installing its default range.
            ExecuteNowOrOnceLoggedOn(() =>
                {
                    m_isTimelineRangeSetOnce = true;
                    m_sequenceEngine.SetTimeLineRange(begin, end);
                });
        }

        /// <inheritdoc />
        public void Stop()
        {
            m_logger.TraceInformation("Stop()");

            try
            {
                // Each player call is inside try, so a failure is logged and the initialized flag
                // and the sequence engine are still reset.
                m_player.StopLiveVideo();
                m_player.StopPlayback();
                m_player.CloseSequence();
            }
            catch (Exception e)
            {
                m_logger.TraceWarning(e, "An error occurred while trying to Stop the player.");
            }

            // Attached event handlers are kept, and Initialize detaches them before attaching them
            // again.
            m_isEngineInitialized = false;
            m_sequenceEngine.Stop();

            //// The error should not be reset upon a manual stop.
            if (ErrorDetails == null && State != PlayerState.Closed)
            {
                State = PlayerState.None;
            }
        }

        /// <summary>
        /// Set the omnicast loop range.
        /// </summary>
        /// <param name="loopRange">Loop.</param>
        public void SetLoopRange(DateTimeRange loopRange)
        {
            // Relies on Initialize having created the data sink.
            m_dataSink.SetLoopRange(loopRange);
        }

        /// <inheritdoc />
        public void RequestKeyFrame()
        {
        }

        internal void DisableAudio()
        {
            // Live audio is stopped only if an encoder GUID is known, because otherwise it was
            // never started.
            m_isListeningAudio = false;
            m_player.AudioEnabled = false;
            if (AudioEncoderGuid != Guid.Empty)
            {
                m_player.StopListeningLiveAudio();
            }
        }

        internal void EnableAudio()
        {
            m_isListeningAudio = true;
            m_player.AudioEnabled = true;
            // Outside live mode, only the flag is recorded. PlayLive starts live audio later
            // because of m_isListeningAudio.
            if (AudioEncoderGuid != Guid.Empty
                && IsPlayingLiveStream)
            {
                m_player.StartListeningLiveAudio(AudioEncoderGuid);
            }
        }

        internal void InternalSeek(DateTime seekTime)
        {
            m_logger.TraceInformation("\tSeek on GxVideoPlayback " + seekTime.ToLogTime(true));

            // The seek time is clamped into a recorded sequence. When no sequence can be reached,
            // the engine stalls and logs the known sequences instead of seeking.
            var inBoundsSeekTime = EnsureTimeWithinPlayableBoundaries(seekTime);
            if (inBoundsSeekTime == null)
            {
                m_logger.TraceInformation(
                    new TraceEntry("\tSeek yield 'NoVideoSequenceAvailable' for " + seekTime.ToLogTime(true))
                    {
                        DetailedMessage =
                            "Sequences from Archiver:\n" +
                            PlaybackSequencesList.Select(x => x.StartTime.ToLogTime(true) + "->" + x.EndTime.ToLogTime(true)).StringJoin("\n")
                    });

                State = PlayerState.Stalled;
                return;
            }

            seekTime = inBoundsSeekTime.Value;
            // Order matters here: the archiver switch is resolved, the one-time blocking update is
            // raised, the seek uses the generation saved by Seek, and the speed is applied again
            // after the seek.
            m_sequenceEngine.FindArchiverSwitch(seekTime);

            SendBlockingUpdate();
            m_player.Seek(seekTime, LastGeneration);
            m_player.SetPlaySpeed(PlaySpeed);

            if (m_pausedBecauseEndOfPlayback)
            {
                m_player.Play();
                m_pausedBecauseEndOfPlayback = false;
            }

            // The status stays WaitingForRecordedVideo until rendering or a frame moves it to
            // Connected.
            StreamingConnectionStatus = StreamingConnectionStatus.WaitingForRecordedVideo;
        }

        internal void Seek(DateTime seekStartTime, Generation generation, Guid archiverGuid)
        {
            m_logger.TraceInformation("Seek(seekStartTime = {0})", seekStartTime.ToLogTime());
            // The generation is stored at once, even if the seek itself waits for logon, so
            // InternalSeek uses it later.
            LastGeneration = generation;

            ExecuteNowOrOnceLoggedOn(() =>
            {
                // The time is compared with UtcNow, so a seek time later than now, such as one
                // minute ahead, turns into live playback.
                if (seekStartTime > DateTime.UtcNow)
                {
                    PlayLive();
                    return;
                }

                // For example, a first seek to 10:00 installs the range 09:00 to 11:00 through
                // SetTimeLineRange.
                if (!m_isTimelineRangeSetOnce)
                {
                    //// We set it by default at -1h and +1h, because we don't know the real timeline
                    //// (Since it can change, and that this class is "dumb" and does not receive events)
                    SetTimeLineRange(seekStartTime.AddHours(-1), seekStartTime.AddHours(1));
                }

                // Live mode is captured before it is cleared, so a sequence change can stop the
                // live feed below.
                bool playingLive = IsPlayingLiveStream;
                IsPlayingLiveStream = false;

                // OpenSequence reports whether a different sequence or archiver has to be opened.
                // If not, a plain seek inside the current sequence is enough.
                bool sequenceChanged = m_sequenceEngine.OpenSequence(seekStartTime, archiverGuid,
                    PlaySpeed.IsForward, m_omnicastConnectionInfos.CameraGuid);

                if (!sequenceChanged)
                {
                    //// Do a standard seek
                    InternalSeek(seekStartTime);
                    return;
                }

                // Leaving live mode for a new sequence stops the live feed on both the adapter and
                // the sink.
                if (playingLive)
                {
                    m_player.StopLiveVideo();
                    m_dataSink.StopLiveVideo();
                }

                // The status waits for the recording, and playback is driven by the sequence
                // engine opening the new sequence.
                StreamingConnectionStatus = StreamingConnectionStatus.SearchForRecording;
            });
        }

        /// <summary>
        /// Subscribes every adapter callback this engine handles. Each handler here has a matching
        /// removal in DetachEvents.
        /// </summary>
        private void AttachEvents()
        {
            m_player.FrameReceived += OnOmnicastFrameReceived;
            m_player.ReinitWithRgbRenderlessOutputNeeded += OnReinitWithRgbRenderlessOutputNeeded;
            m_player.PlaybackStarted += OnPlaybackRenderingStarted;
            m_player.BitRateReceived += OnBitRateReceived;
            m_player.VideoPlaybackStateChanged += OnVideoPlayerStateChanged;
            m_player.NetworkChannelClosed += OnNetworkChannelClosed;
            m_player.LiveVideoStarted += OnLiveVideoStarted;
            m_player.LiveVideoStopped += OnLiveVideoStopped;
            m_player.CameraBlocked += OnCameraBlocked;
            m_player.CameraUnblocked += OnCameraUnblocked;
            m_player.ProxyLoggedOff += OnProxyLoggedOff;
            m_player.ProxyLoggedOn += OnProxyLoggedOn;
            m_player.ProxyLogonFailed += OnProxyLogOnFailed;
            m_player.UnitPlaybackUnavailable += OnUnitPlaybackUnavailable;
            m_player.VirtualCameraNoOutputReceived += OnVirtualCameraNoOutputReceived;
        }

        private void DetachEvents()
        {
            // Guard so DetachEvents can be called safely even when there is no adapter.
            if (m_player == null)
            {
                return;
            }

            m_player.FrameReceived -= OnOmnicastFrameReceived;
            m_player.ReinitWithRgbRenderlessOutputNeeded -= OnReinitWithRgbRenderlessOutputNeeded;
            m_player.PlaybackStarted -= OnPlaybackRenderingStarted;
            m_player.BitRateReceived -= OnBitRateReceived;
            m_player.VideoPlaybackStateChanged -= OnVideoPlayerStateChanged;
            m_player.NetworkChannelClosed -= OnNetworkChannelClosed;
            m_player.LiveVideoStarted -= OnLiveVideoStarted;
            m_player.LiveVideoStopped -= OnLiveVideoStopped;
            m_player.CameraBlocked -= OnCameraBlocked;
            m_player.CameraUnblocked -= OnCameraUnblocked;
            m_player.ProxyLoggedOff -= OnProxyLoggedOff;
            m_player.ProxyLoggedOn -= OnProxyLoggedOn;
            m_player.ProxyLogonFailed -= OnProxyLogOnFailed;
            m_player.UnitPlaybackUnavailable -= OnUnitPlaybackUnavailable;
            m_player.VirtualCameraNoOutputReceived -= OnVirtualCameraNoOutputReceived;
        }

        /// <summary>
        /// Logon is checked on every call. Each queued action also calls LogOnAsync, so several
        /// commands issued before logon each request one.
        /// </summary>
        private void ExecuteNowOrOnceLoggedOn(Action action)
        {
            if (m_player.IsLoggedOn)
            {
                action.Invoke();
            }
            else
            {
                m_logger.TraceInformation("Action cannot be executed now because we are logging on the proxy. Enqueuing action.");
                m_toExecuteAfterLogon.Enqueue(action);
                m_player.LogOnAsync();
            }
        }

        private void Initialize(IMediaPlayerConfiguration mediaPlayerConfiguration)
        {
            // MediaContext is set first because sink callbacks use it to reach the media thread.
            // State and status are then reset to their initial values.
            MediaContext = mediaPlayerConfiguration.MediaContext;

            m_mediaPlayerConfiguration = mediaPlayerConfiguration;
            State = PlayerState.None;
            StreamingConnectionStatus = StreamingConnectionStatus.Undefined;

            m_logger.TraceInformation("Initialize({0})", mediaPlayerConfiguration);

            // Removing before adding keeps this engine in the running registry once, now with its
            // new URI.
            RunningOmnicastVideoPlayer.Instance.Remove(this);

            // Uses the first primary video stream, so a configuration without one throws here,
            // before the sink is created.
            Uri = new Uri(mediaPlayerConfiguration.StreamSpecifications.Streams.Get(StreamingType.Video, StreamingMode.Primary).First());

            RunningOmnicastVideoPlayer.Instance.Add(this);

            m_sequenceEngine.Initialize(mediaPlayerConfiguration.MediaContext.ContextId);

            ErrorDetails = null;
            var uri = mediaPlayerConfiguration.StreamSpecifications.Streams.Get(StreamingType.Video, StreamingMode.Primary).First();

            // The data sink is created only on the first initialization and reused by
            // reinitializations, so its handler is subscribed once.
            if (m_dataSink == null)
            {
                m_dataSink = new OmnicastDataSink(mediaPlayerConfiguration);
                m_dataSink.BufferStateChange += OnSinkBufferStateChanged;
            }

            try
            {
                // When the adapter reports failure, the engine closes with the adapter's error. An
                // exception closes it with an Unknown error carrying the exception message.
                if (!m_player.Initialize(
                    m_dataSink // Output sink
                    , uri // Downstream server address
                    , m_reinitializeWithRgbRenderlessOutput // Reinitialization happens when a context switch occur on a Local surface.
                    , mediaPlayerConfiguration.Usage.IsRenderless() // Renderless or not
                    , mediaPlayerConfiguration.StreamSpecifications.NetworkAdapterBinding.ToString())) // If local interface I want to use
                {
                    ErrorDetails = m_player.ErrorDetails;
                    State = PlayerState.Closed;
                    return;
                }
            }
            catch (Exception ex)
            {
                m_logger.TraceWarning(ex, "An error occurred while trying to initialize video player.");

                ErrorDetails = new ErrorDetails(ErrorCode.Unknown, ex.Message);
                State = PlayerState.Closed;
                return;
            }

            // An optional live audio-in stream provides the encoder GUID. Without one, live audio
            // can never be started.
            var audioInUrl = mediaPlayerConfiguration.StreamSpecifications.Streams.Get(StreamingType.AudioIn, StreamingMode.Live).FirstOrDefault();

            if (audioInUrl != null)
            {
                var audioInInfo = OmnicastUrlInformation.Parse(audioInUrl);
                AudioEncoderGuid = audioInInfo.CameraGuid;
            }
            else
            {
                AudioEncoderGuid = Guid.Empty;
            }

            // Events are attached only after a successful player initialization. The early returns
            // above leave the engine uninitialized. A reinitialization detaches them first, so
            // each event is handled once.
            DetachEvents();
            AttachEvents();
            // Stream usage from the URI sets the adapter's video usage. Audio stays off until
            // EnableAudio is called.
            m_player.VideoUsage = (GxVideoUsage)m_omnicastConnectionInfos.StreamUsage;
            m_player.AudioEnabled = false;
            m_isEngineInitialized = true;
        }

        private void InternalPlay()
        {
            m_logger.TraceInformation("BEGIN>> InternalPlay()");

            IsPaused = false;

            // In live mode only the paused flag is cleared, because the live feed needs no Play
            // call.
            if (!IsPlayingLiveStream)
            {
                m_player.Play();
            }

            m_sequenceEngine.FindArchiverSwitch(LastRenderedFrameTime);

            m_logger.TraceInformation("END>> InternalPlay()");
        }

        private void InternalSetPlaySpeed(PlaySpeed playSpeed)
        {
            // Guard for a missing adapter, so no speed is applied when there is none.
            if (m_player == null)
            {
                return;
            }

            //// Player is unstable when there is a precision loss (converted into a float value)
            if (Math.Abs(PlaySpeed.NominalSpeedValue - playSpeed.NominalSpeedValue) <= 0.005)
            {
                //// We consider it as useless request as both values are the same.. In any other case, we should execute the order.
                return;
            }

            // Smooth reverse is only logged here, and the speed is still passed to the adapter
            // below.
            if (playSpeed.IsSmoothReverse)
            {
                m_logger.TraceDebug("SetPlaySpeed > Smooth reverse playspeed {0} was ignored. This is normal in frame-by-frame scenario, but otherwise its wrong", playSpeed);
            }

            m_player.SetPlaySpeed(playSpeed);
        }

        private DateTime? EnsureTimeWithinPlayableBoundaries(DateTime time)
        {
            var sequences = PlaybackSequencesList;
            // With no sequence list yet, the requested time is kept as it is.
            if (sequences == null)
            {
                //// Seek on currently buffered zone, no verifications possible
                return time;
            }

            // Forward playback picks the first sequence that ends after the time and moves the
            // time up to its start. With sequences 10:00–10:05 and 10:20–10:30, 10:10 becomes
            // 10:20 and 10:40 gives null. These choices rely on the list being in time order.
            if (PlaySpeed.IsForward)
            {
                var firstClosestPlayable = sequences.FirstOrDefault(bounds => bounds.EndTime > time);
                return firstClosestPlayable == null ? null : (DateTime?)(time < firstClosestPlayable.StartTime ? firstClosestPlayable.StartTime : time);
            }

            // Reverse playback picks the last sequence that starts before the time and moves the
            // time down to its end. With the same sequences, 10:10 becomes 10:05 and 09:50 gives
            // null.
            var lastClosestPlayable = sequences.LastOrDefault(bounds => bounds.StartTime < time);
            return lastClosestPlayable == null ? null : (DateTime?)(time > lastClosestPlayable.EndTime ? lastClosestPlayable.EndTime : time);
        }

        private void SendBlockingUpdate()
        {
            // Raised at most once per engine, from the first PlayLive or InternalSeek, with a
            // default blocking configuration.
            if (m_blockingUpdateSent)
            {
                return;
            }

            m_blockingUpdateSent = true;
            BlockCameraUpdated.Raise(this, new BlockCameraUpdatedEventArgs(new MediaBlockingConfiguration(), true));
        }
        #endregion
    }
}
