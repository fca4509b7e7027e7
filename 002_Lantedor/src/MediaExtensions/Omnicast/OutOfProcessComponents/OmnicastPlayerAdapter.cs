namespace Lantedor.MediaExtensions.Omnicast.OutOfProcessComponents
{
    using Lantedor.ActiveXAddonHost;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Framework.Core.Globalization;
    using Lantedor.Media.Common;
    using Lantedor.Media.Events;
    using Lantedor.Media.Playback;
    using Lantedor.MediaExtensions.Omnicast.ActiveX;
    using Lantedor.MediaExtensions.Omnicast.Engine;
    using Lantedor.Omnicast.Sdk;
    using Lantedor.Omnicast.Sdk.Entities;
    using Lantedor.Omnicast.Sdk.Events;
    using Lantedor.Omnicast.Sdk.Types;
    using Lantedor.Shared;
    using Lantedor.Utils;
    using Lantedor.VideoSurveillance.Common;
    using Lantedor.VideoSurveillance.Common.Enumerations;
    using Lantedor.VideoSurveillance.PlaybackCache;
    using Lantedor.VideoSurveillance.StreamProvider.Playback.Common.Data;
    using Lantedor.VideoSurveillance.StreamProvider.Ptz;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Timers;
    using Lantedor.Codec.Video;
    using Lantedor.Media.PlayerCache;

    /// <summary>
    /// This class represents a <see cref="OmnicastPlayer"/> adapter.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "We dispose the object in the Dispose method")]
    [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "videoUsage", Justification = "This is required to be this case thanks to FxCop package of Microsoft not able to do the difference between parameter name and fields names with the same name.")]
    internal class OmnicastPlayerAdapter : IDisposable, IFrameConsumer
    {
        #region Magic

        /// <summary>
        /// This magic number is the number to multiply the FF speed to to get the X speed.
        /// This is because of a bug in the Player: It's faster than X50 when asked for the speed of X50
        /// This bug probably comes from workloads added since the player was used separately.
        /// If we get a speed of X50, we ask the OC player about X50. We multiply 50 by 100, so the OC player will return X5000!
        /// We divide it by 100 to get 50 and we are at the right play speed!
        /// </summary>
        private const int MagicSpeedMultiplicatorForOC = 100;

        #endregion

        #region Fields

        private readonly ILogger m_logger;
        private readonly OmnicastPlayer m_player;
        private readonly OmnicastVideoPlayerEngine m_playerEngine;

        private bool m_isPlayingLive;
        private bool m_isAwaiting;
        private bool m_isSeeking;
        private bool m_isOCSeeking;

        private bool m_isDisposed;

        private IDateTimeRange m_previousSequence;

        #endregion

        #region Events

        public event EventHandler<VideoPlaybackStateChangedEventArgs> VideoPlaybackStateChanged;
        public event EventHandler<AsyncSequenceOpenedEventArgs> AsyncSequenceOpened
        {
            add => m_player.AsyncSequenceOpened += value;
            remove => m_player.AsyncSequenceOpened -= value;
        }
        public event EventHandler<BitRateReceivedEventArgs> BitRateReceived
        {
            add => m_player.BitRateReceived += value;
            remove => m_player.BitRateReceived -= value;
        }
        public event EventHandler CameraBlocked
        {
            add => m_player.CameraBlocked += value;
            remove => m_player.CameraBlocked -= value;
        }
        public event EventHandler CameraUnblocked
        {
            add => m_player.CameraUnblocked += value;
            remove => m_player.CameraUnblocked -= value;
        }
        public event EventHandler<FrameReceivedEventArgs> FrameReceived
        {
            add => m_player.FrameReceived += value;
            remove => m_player.FrameReceived -= value;
        }
        public event EventHandler LiveVideoStarted
        {
            add => m_player.LiveVideoStarted += value;
            remove => m_player.LiveVideoStarted -= value;
        }
        public event EventHandler LiveVideoStopped
        {
            add => m_player.LiveVideoStopped += value;
            remove => m_player.LiveVideoStopped -= value;
        }
        public event EventHandler NetworkChannelClosed
        {
            add => m_player.NetworkChannelClosed += value;
            remove => m_player.NetworkChannelClosed -= value;
        }
        public event EventHandler PlaybackStarted
        {
            add => m_player.PlaybackStarted += value;
            remove => m_player.PlaybackStarted -= value;
        }
        public event EventHandler ProxyLoggedOff
        {
            add => m_player.ProxyLoggedOff += value;
            remove => m_player.ProxyLoggedOff -= value;
        }
        public event EventHandler ProxyLoggedOn
        {
            add => m_player.ProxyLoggedOn += value;
            remove => m_player.ProxyLoggedOn -= value;
        }
        public event EventHandler ProxyLogonFailed
        {
            add => m_player.ProxyLogonFailed += value;
            remove => m_player.ProxyLogonFailed -= value;
        }
        public event EventHandler ReinitWithRgbRenderlessOutputNeeded
        {
            add => m_player.ReinitWithRgbRenderlessOutputNeeded += value;
            remove => m_player.ReinitWithRgbRenderlessOutputNeeded -= value;
        }

        public event EventHandler<SequenceResultsEventArgs> SequenceQueryResultReceived
        {
            add => m_player.SequenceQueryResultReceived += value;
            remove => m_player.SequenceQueryResultReceived -= value;
        }
        public event EventHandler<UnitPlaybackUnavailableEventArgs> UnitPlaybackUnavailable
        {
            add => m_player.UnitPlaybackUnavailable += value;
            remove => m_player.UnitPlaybackUnavailable -= value;
        }
        public event EventHandler<VirtualCameraNoOutputReceivedEventArgs> VirtualCameraNoOutputReceived
        {
            add => m_player.VirtualCameraNoOutputReceived += value;
            remove => m_player.VirtualCameraNoOutputReceived -= value;
        }

        #endregion

        #region Properties

        public OmnicastDataSink Sink { get; private set; }

        public PlaySpeed PlaySpeed
        {
            get;
            private set;
        }

        public GxVideoUsage VideoUsage
        {
            set { m_player.VideoUsage = value; }
        }

        public ErrorDetails ErrorDetails => m_player.ErrorDetails;

        public bool AudioEnabled
        {
            get { return m_player.AudioEnabled; }
            set { m_player.AudioEnabled = value; }
        }

        public List<Guid> ArchiversList => m_player.ArchiversList;

        public bool IsLoggedOn => m_player.IsLoggedOn;

        public Resolution RenderingResolution => m_player.RenderingResolution;

        public Resolution StreamResolution => m_player.StreamResolution;

        public PlaybackState State { get; private set; }

        #endregion

        /// <summary>
        /// Timer used to check if it's time to resume playing (Awaiting mode)
        /// </summary>
        private readonly Timer m_timer = new Timer();

        /// <summary>
        /// Used to throttle logs when we don't have some current info about a sequence.
        /// </summary>
        private readonly Throttler m_invalidSequenceThrottler = new Throttler(TimeSpan.FromSeconds(1), false);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="playerEngine">Instance of OmnicastVideoPlayerEngine</param>
        public OmnicastPlayerAdapter(OmnicastVideoPlayerEngine playerEngine)
        {
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
            m_timer.Elapsed += OnTimerElapsed;
            // The timer fires every 60 ms while awaiting. Its callback only queues work on the
            // media thread, so the awaiting flags are never touched from the timer thread.
            m_timer.Interval = 60; // 60 ms
            m_timer.AutoReset = true;
            m_playerEngine = playerEngine;
            m_player = new OmnicastPlayer(this);

            PlaySpeed = PlaySpeed.Normal;
            State = PlaybackState.InitializingDecoder;
            m_player.DecodingModeChange += OnDecodingModeChange;
            m_player.VideoPlaybackStateChanged += OnPlaybackStateChanged;

        }

        /// <summary>
        /// Run periodically to check if we should resume playing
        /// </summary>
        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (m_playerEngine.MediaContext != null)
            {
                m_playerEngine.MediaContext.QueueOnMediaThread(() =>
                {
                    // The timer switches itself off once awaiting has ended or live video has
                    // started, so it does not keep firing for nothing. The check below still runs
                    // on this tick.
                    if (!m_isAwaiting || m_isPlayingLive)
                    {
                        m_logger.TraceInformation($"Disabling timer. m_isAwaiting: {m_isAwaiting}");
                        m_timer.Enabled = false;
                    }

                    // If we are waiting for a playback operation to finish, don't mess with the awaiting state
                    if (m_isSeeking || m_isOCSeeking || !Sink.CanStopAwaiting())
                        return;

                    m_logger.TraceInformation($"Check for awaiting state.");

                    // Resume playing!
                    StopAwaitingIfPossible();
                });
            }
        }

        ~OmnicastPlayerAdapter()
        {
            try
            {
                // Dispose is reached from the finalizer thread here, and any exception it throws
                // is swallowed so finalization can never crash the process.
                m_logger.TraceWarning($"{nameof(OmnicastPlayerAdapter)} was not disposed properly");
                Dispose();
            }
            catch
            {
                // DO NOT PUT ANYTHING IN FINALIZATION
            }
        }

        /// <summary>
        /// Initialization
        /// </summary>
        public bool Initialize(OmnicastDataSink dataSink, string liveVideoUrl, bool reinitWithRgbRenderer, bool isRenderlessOutput, string networkAdapterBinding)
        {
            Sink = dataSink;
            return m_player.Initialize(m_playerEngine.MediaContext, liveVideoUrl, reinitWithRgbRenderer, isRenderlessOutput, networkAdapterBinding);
        }

        /// <summary>
        /// Called by OmnicastPlayer when the video play back state changed.
        /// </summary>
        private void OnPlaybackStateChanged(object sender, VideoPlaybackStateChangedEventArgs e)
        {
            m_logger.TraceInformation($"OnPlaybackStateChanged - CurrentState: {State}, NewState: {e.State}, m_isAwaiting: {m_isAwaiting}, m_isSeeking: {m_isSeeking}");
            // Any state other than Seeking or Rendering means the player has settled on the new
            // position. Frames from then on belong to the new position and stop being dropped in
            // AddFrame.
            if (m_isOCSeeking && e.State != PlaybackState.Seeking && e.State != PlaybackState.Rendering)
            {
                m_logger.TraceInformation($"OC is done seeking ({e.State})");
                m_isOCSeeking = false;
            }

            // We are in Awaiting mode, ignore Omnicast's event
            if (m_isAwaiting && !m_isSeeking && e.State == PlaybackState.Paused)
                return;

            // We are in seeking mode, skip display
            if (m_isSeeking && e.State == PlaybackState.Playing)
                return;

            // A pause the player sends while we still move through the stream is undone at once.
            // The adapter's own State stays as it is.
            if (e.State == PlaybackState.Paused && State != PlaybackState.Paused)
            {
                m_logger.TraceInformation($"Pause sent by Omnicast. CurrentState: {State}");
                switch (State)
                {
                    // If Omnicast sent a pause while we are still moving through the stream, ignore it.
                    case PlaybackState.Rewinding:
                    case PlaybackState.FastForwarding:
                    case PlaybackState.Playing:
                    case PlaybackState.Seeking:
                        m_logger.TraceInformation("Ignoring pause state change. Resume playing...");
                        Play();
                        return;
                }
            }

            // Do not report a seeking state if we did not requested a seek.
            if (!m_isSeeking && e.State == PlaybackState.Seeking)
                return;

            // Filter events due to empty stream buffer, do not display EndOfStream notification if it's coming from us
            if (!Sink.IsEmpty)
            {
                if (e.State == PlaybackState.EndOfStream || e.State == PlaybackState.BeginningOfStream)
                    return;
            }

            State = e.State;

            VideoPlaybackStateChanged.Raise(this, e);
        }

        /// <summary>
        /// Release resources
        /// </summary>
        public void Dispose()
        {
            // Dispose can run twice, once explicitly and once from the finalizer. The flag makes
            // the second call do nothing.
            if (m_isDisposed)
                return;

            m_isDisposed = true;
            m_timer.Enabled = false;
            m_timer.Dispose();

            m_player.DecodingModeChange -= OnDecodingModeChange;
            m_player.VideoPlaybackStateChanged -= OnPlaybackStateChanged;
            m_player.Dispose();
            m_logger.Dispose();

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called by the player when there is a new frame available, play it!
        /// </summary>
        public void AddFrame(StandAloneFrame frame, bool isLiveFrame)
        {
            // Each early return releases the frame first. The adapter owns every frame it
            // receives, so a frame that is not handed to the sink must be released here or it
            // leaks.
            if (m_isDisposed)
            {
                frame.Release();
                return;
            }

            if (Sink == null)
            {
                frame.Release();
                return;
            }

            // A frame of the wrong kind, live or playback, means the player is running the other
            // stream too. That stream is stopped and the frame is discarded.
            if (isLiveFrame != m_isPlayingLive)
            {
                // If this message is displayed at some point, it means that there might be an issue with the settings in the player (SmartStreaming wrongly configured)
                m_logger.TraceWarning($"We received an unexpected {(isLiveFrame ? "live" : "playback")} frame");
                if (isLiveFrame)
                {
                    m_player.StopLiveVideo();
                    m_player.StopListeningLiveAudio();
                }
                else
                {
                    m_player.StopPlayback();
                    m_player.AudioEnabled = false;
                }

                frame.Release();
                return;
            }

            // Discard any frame we produce between OC Seek and when we receive the first frame of the new seek position
            // We do this because we are rendering the video at its start sending we seek, waiting for the first frame to get back.
            if (!m_isPlayingLive && m_isOCSeeking)
            {
                m_logger.TracePerformance($"Dropping frame {frame.Timestamp.ToLogTime(true)} because OC is seeking");
                frame.Release();
                return;
            }

            // If we are seeking and received the first frame, stop following Omnicast state
            if (m_isSeeking)
            {
                m_logger.TraceInformation($"Received first frame following a seek, we are officialy no longer seeking. Current State = {m_player.State}");
                m_isSeeking = false;
                m_timer.Enabled = false;
                m_isAwaiting = false;

                // Reflect the player's current mode to the upper layers
                if (m_player.State == PlaybackState.Rewinding)
                {
                    VideoPlaybackStateChanged.Raise(this, new VideoPlaybackStateChangedEventArgs(PlaybackState.Rewinding));
                }
                else if (m_player.State == PlaybackState.FastForwarding)
                {
                    VideoPlaybackStateChanged.Raise(this, new VideoPlaybackStateChangedEventArgs(PlaybackState.FastForwarding));
                }
                else
                {
                    VideoPlaybackStateChanged.Raise(this, new VideoPlaybackStateChangedEventArgs(PlaybackState.Playing));   // In case we are seeking in noDatasink mode.
                }
            }

            // Enter awaiting mode
            if (m_isAwaiting || !Sink.CanStopAwaiting())
            {
                if (!m_isPlayingLive && m_player.State != PlaybackState.Paused)
                {
                    m_logger.TracePerformance("Let's pause for a moment");
                    m_isAwaiting = true;
                    m_player.Pause();
                    m_timer.Enabled = true;
                }

                // Drop frames if the Sink is full
                if (Sink.IsFull())
                {
                    m_logger.TracePerformance($"Dropping frame {frame.Timestamp.ToLogTime(true)} because the sink is full");
                    frame.Release();
                    return;
                }
            }

            // Every frame is wrapped in a new source with origin Live and a new owner id, for
            // playback frames as well. The sequence attached below is what tells live and playback
            // apart.
            var source = new Source { OriginType = OriginType.Live };
            PlaybackSource playbackSource = new PlaybackSource(source, new NamedStreamOwnerInfo(Guid.NewGuid()), false);

            SourceSequence frameSequence;
            if (!m_isPlayingLive)
            {
                // If no sequence covers the timestamp, the last known one is reused, so frames
                // that land between sequences still reach the sink.
                IDateTimeRange seq = m_playerEngine.GetSequence(frame.Timestamp) ?? m_previousSequence;

                // We don't have a matching sequence for this timestamp, and there is no previous sequence to use... 
                // Then simply drop this frame.
                if (seq == null)
                {
                    if (m_invalidSequenceThrottler.IsAllowed())
                    {
                        m_logger.Warning?.Trace(new TraceEntry($"The Omnicast player got a frame at {frame.Timestamp}, but there is no Sequence at that time and no previously valid sequence.")
                            .SetDetailedMessage($"Current sequences :" +
                                                $"{Environment.NewLine}" +
                                                Environment.NewLine +
                                                $"{string.Join(Environment.NewLine, m_playerEngine.PlaybackSequencesList)}"));
                    }

                    frame.Release();
                    return;
                }

                frameSequence = new SourceSequence(playbackSource, source, seq);
                m_previousSequence = seq;
            }
            else
            {
                frameSequence = SourceSequence.CreateLiveSequence(playbackSource, source, null);
            }

            // Sink full => Let's pause for a moment
            if (!Sink.Add(frame, frameSequence) && !m_isPlayingLive && m_player.State != PlaybackState.Paused)
            {
                m_logger.TracePerformance("Sink full, let's pause for a moment");
                m_isAwaiting = true;
                m_player.Pause();
                m_timer.Enabled = true;
            }
        }

        /// <summary>
        /// Raise DecodingModeChange event
        /// </summary>
        private void OnDecodingModeChange(object sender, DecodingModeChangeEventArgs decodingModeChangeEventArgs)
        {
            m_playerEngine.OnDecodingModeChange(decodingModeChangeEventArgs);
        }

        /// <summary>
        /// Set the play speed
        /// </summary>
        public void SetPlaySpeed(PlaySpeed speed)
        {
            m_logger.TraceDebug("Calling SetPlaySpeed : " + speed);
            // The first argument given to the sink is always nominal speed, never the speed in
            // effect before this call.
            var temp = new PlaySpeed(PlaySpeed.NominalSpeedValue);
            PlaySpeed = speed;

            // Any speed other than live or normal moves the player from live into playback,
            // starting from now.
            if (m_isPlayingLive && !speed.IsLive && speed != PlaySpeed.Normal)
            {
                m_player.StopLiveVideo();
                m_player.StopListeningLiveAudio();
                m_player.Seek(DateTime.UtcNow);
                m_isPlayingLive = false;
            }
            else if (m_isPlayingLive)
            {
                Sink.SetPlaySpeed(temp, speed);
                return;
            }

            m_player.SetPlaySpeed(speed);
            float nominalSpeed = Math.Abs((float)speed.NominalSpeedValue);
            if (speed.IsReverse)   // Reverse
            {
                // Changing direction or mode makes the player reposition. Frames are dropped until
                // it reports a settled state.
                if (m_player.State != PlaybackState.Rewinding)
                {
                    m_isOCSeeking = true;
                }

                // Reverse playing, negative speed
                m_player.FastReverseKeyFrame((int)nominalSpeed * MagicSpeedMultiplicatorForOC);
            }
            else if (speed.IsKeyFrameOnly)     // Forward keyframe
            {
                if (m_player.State != PlaybackState.FastForwarding)
                {
                    m_isOCSeeking = true;
                }

                m_player.FastForwardKeyFrame((int)nominalSpeed * MagicSpeedMultiplicatorForOC);
            }
            else                               // Forward
            {
                m_player.Play();
            }

            Sink.SetPlaySpeed(temp, speed);
        }

        /// <summary>
        /// Starts sending the live video to the application.
        /// </summary>
        /// <param name="cameraGuid">The video unit's guid</param>
        public void StartLiveVideo(Guid cameraGuid)
        {
            m_logger.TraceDebug("Calling StartLiveVideo cameraGuid: " + cameraGuid);
            m_isPlayingLive = true;
            m_timer.Enabled = false;
            m_isAwaiting = false;
            // Seeking is set so that the first live frame raises Playing through AddFrame.
            m_isSeeking = true;
            m_isOCSeeking = false;

            Sink.PlayLive();
            m_player.StopPlayback();
            m_player.StartLiveVideo(cameraGuid);
        }

        /// <summary>
        /// Start playing
        /// </summary>
        public void Play()
        {
            m_logger.TraceDebug("Play() kfonly={0} reverse={1} currState={2}",
                PlaySpeed.IsKeyFrameOnly, PlaySpeed.IsReverse, State);

            if (!m_isPlayingLive)
                m_player.SetPlaySpeed(PlaySpeed);

            float nominalSpeed = Math.Abs((float)PlaySpeed.NominalSpeedValue);

            // Reverse playing, negative speed
            if (PlaySpeed.IsReverse)
            {
                m_player.FastReverseKeyFrame((int)nominalSpeed * MagicSpeedMultiplicatorForOC);
            }
            else if (PlaySpeed.IsKeyFrameOnly)   // KeyFrame only
            {
                m_player.FastForwardKeyFrame((int)nominalSpeed * MagicSpeedMultiplicatorForOC);
            }
            else                                   // Play
            {
                m_player.Play();
            }
        }

        /// <summary>
        /// Pause playing
        /// </summary>
        public void Pause()
        {
            m_logger.TraceDebug("Pause()");
            m_timer.Enabled = false;
            m_isAwaiting = false;

            if (!m_isPlayingLive)
            {
                m_player.Pause();
            }
            else
            {
                // Pausing live switches to playback one second in the past, held paused, with a
                // timeline running from 10 s before now to 5 s after.
                m_player.StopLiveVideo();
                m_player.StopListeningLiveAudio();
                m_player.Seek(DateTime.UtcNow.AddSeconds(-1));
                m_player.Pause();
                SetTimeLineRange(DateTime.UtcNow.AddSeconds(-10), DateTime.UtcNow.AddSeconds(5));
                m_isPlayingLive = false;
            }

            State = PlaybackState.Paused;
            VideoPlaybackStateChanged.Raise(this, new VideoPlaybackStateChangedEventArgs(PlaybackState.Paused));
        }

        /// <summary>
        /// Seek next frame
        /// </summary>
        public void SeekNextFrame()
        {
            m_isPlayingLive = false;
            m_logger.TraceDebug("Calling SeekNextFrame");
            m_player.SeekNextFrame();
        }

        /// <summary>
        /// Seek previous keyframe
        /// </summary>
        public void SeekPreviousKeyFrame()
        {
            m_isPlayingLive = false;
            m_logger.TraceDebug("Calling SeekPreviousKeyFrame");
            m_player.SeekPreviousKeyFrame();
        }

        /// <summary>
        /// Seek to a specified position
        /// </summary>
        /// <param name="seekTime">Seek time in UTC</param>
        /// <param name="generation">Seek generation</param>
        public void Seek(DateTime seekTime, Generation generation)
        {
            m_logger.TraceDebug("Calling Seek on m_gxVideoPlayback to " + seekTime.ToLogTime(true));

            if (m_isPlayingLive)
            {
                m_player.StopLiveVideo();
                m_player.StopListeningLiveAudio();
            }

            m_isPlayingLive = false;
            m_isSeeking = true;
            m_isOCSeeking = true;
            VideoPlaybackStateChanged.Raise(this, new VideoPlaybackStateChangedEventArgs(PlaybackState.Seeking));
            m_player.Seek(seekTime);
            // The sink is reset with DateTime.MinValue and the new generation.
            Sink.Seek(DateTime.MinValue, PlaySpeed, generation);
        }

        /// <summary>
        /// Resume playing if possible and report the end or beginning of the stream once the sink is empty
        /// </summary>
        public void SetLastRenderedTime(DateTime frameTime)
        {
            StopAwaitingIfPossible();

            // Only send the playback state EndOfStream/BeginningOfStream to the upper layers if the stream is really done going forward or backward.
            // We do this because when we seek very close to the border of a sequence, the player will seek there, get a beginning/end of stream info
            // then resume playing towards that direction.
            if (m_player.State == PlaybackState.EndOfStream && State != PlaybackState.EndOfStream && Sink.IsEmpty)
            {
                State = PlaybackState.EndOfStream;
                VideoPlaybackStateChanged.Raise(this, new VideoPlaybackStateChangedEventArgs(PlaybackState.EndOfStream));
            }

            if (m_player.State == PlaybackState.BeginningOfStream && State != PlaybackState.BeginningOfStream && Sink.IsEmpty)
            {
                State = PlaybackState.BeginningOfStream;
                VideoPlaybackStateChanged.Raise(this, new VideoPlaybackStateChangedEventArgs(PlaybackState.BeginningOfStream));
            }
        }

        /// <summary>
        /// Resume playing if possible (leave awaiting mode)
        /// </summary>
        public void StopAwaitingIfPossible()
        {
            if (m_isAwaiting && Sink.CanStopAwaiting() && !m_isPlayingLive)
            {
                m_logger.TracePerformance("Sink almost empty, let's resume playback!");
                m_isAwaiting = false;
                m_timer.Enabled = false;

                // Elude this if we are currently at the end of the stream
                if (m_player.State != PlaybackState.EndOfStream && m_player.State != PlaybackState.BeginningOfStream)
                {
                    Play();
                }
            }
        }

        public void ControlPtz(PtzCommand ptzCommand)
        {
            m_player.ControlPtz(ptzCommand);
        }

        public void OpenSequenceArchiver(Guid cameraGuid, Guid archiverGuid, DateTime startTime, DateTime endTime)
        {
            m_player.OpenSequenceArchiver(cameraGuid, archiverGuid, startTime, endTime, true);
        }

        public void CloseSequence()
        {
            m_player.CloseSequence();
        }

        public void SetTimeLineRange(DateTime startTime, DateTime endTime)
        {
            m_player.SetTimeLineRange(startTime, endTime);
        }

        public void StartListeningLiveAudio(Guid audioEncoderGuid)
        {
            m_player.StartListeningLiveAudio(audioEncoderGuid);
        }

        public void StopListeningLiveAudio()
        {
            m_player.StopListeningLiveAudio();
        }

        public void StopPlayback()
        {
            m_player.StopPlayback();
        }

        public void StopLiveVideo()
        {
            m_player.StopLiveVideo();
        }

        public void LogOnAsync()
        {
            m_player.LogOnAsync();
        }
    }
}
