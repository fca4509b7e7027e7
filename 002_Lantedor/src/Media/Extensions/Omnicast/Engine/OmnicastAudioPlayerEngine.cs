using Lantedor.Codec;
using Lantedor.Concurrency;
using Lantedor.Media;
using Lantedor.Media.Activities;
using Lantedor.Media.Core;
using Lantedor.Media.CustomEventArgs;
using Lantedor.Media.Engines.Player;
using Lantedor.Media.Enums;
using Lantedor.Media.Video;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Lantedor.Media.Extensions.Omnicast.Engine
{
    /// <summary>
    /// Audio player that owns no stream of its own; it switches audio on and off on the video
    /// player already playing the same context.
    /// </summary>
    internal class OmnicastAudioPlayerEngine : IAudioPlayerEngine
    {
        #region Fields  
        /// <summary>
        /// Latches after the first send, so the blocking update goes out at most once per instance.
        /// </summary>
        private bool m_blockingUpdateSent;
        private bool m_isAudioEnabled;
        private bool m_isDisposed;
        private bool m_isEngineInitialized;
        private OmnicastVideoPlayerEngine m_pairedVideoPlayer;
        private PlaySpeed m_playSpeed = PlaySpeed.Normal;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OmnicastAudioPlayerEngine"/> class.
        /// </summary>
        public OmnicastAudioPlayerEngine()
        {
            AdditionalParameters = new Dictionary<string, string>();
            Sink = new StatisticsSink();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the additional parameters
        /// </summary>
        public Dictionary<string, string> AdditionalParameters { get; }

        /// <inheritdoc/>
        public double BitRate => 0;

        /// <summary>
        /// Get the player engine's context
        /// </summary>
        public MediaContext Context { get; set; }

        /// <summary>
        /// Gets the kind of stream the engine is playing
        /// </summary>
        public EncodingType EncodingType => EncodingType.None;

        /// <summary>
        /// Gets the details of the last error that occurred
        /// </summary>
        public ErrorDetails ErrorDetails => null;

        /// <inheritdoc/>
        public EventCapabilities EventCapabilities => EventCapabilities.None;

        /// <inheritdoc/>
        public FeatureCapabilities FeatureCapabilities => FeatureCapabilities.None;

        /// <summary>
        /// Gets the camera's Ip source
        /// </summary>
        public IPEndPoint IpSource => null;

        /// <summary>
        /// Gets whether the engine is initialized.
        /// </summary>
        public bool IsEngineInitialized => m_isEngineInitialized;

        /// <summary>
        /// Live caching has no effect on this engine.
        /// </summary>
        public void SetLiveCaching(bool isEnabled)
        {
        }

        /// <summary>
        /// Gets whether the player is playing live.
        /// </summary>
        public bool IsPlayingLiveStream => true;

        /// <summary>
        /// Gets the actual rendered time.
        /// </summary>
        public DateTime LastRenderedFrameTime => DateTime.MinValue;

        /// <summary>
        /// Gets the player mode.
        /// </summary>
        public PlayerMode Mode => PlayerMode.PlayLive | PlayerMode.Rewind;

        /// <summary>
        /// Gets the camera's Multicast Ip source
        /// </summary>
        public IPEndPoint MulticastIpSource => null;

        /// <summary>
        /// Gets or sets the number of milliseconds to wait for a timeout on connection attempts.
        /// </summary>
        public int NetworkCommandsTimeout { get; set; }

        /// <summary>
        /// Gets the network transport. i.e. UDP, TCP
        /// </summary>
        public NetworkTransport NetworkTransport => NetworkTransport.Unicast | NetworkTransport.Http | NetworkTransport.Tcp;

        /// <inheritdoc />
        public PlaybackCapabilities PlaybackCapabilities => PlaybackCapabilities.PlaybackSpeedFps | PlaybackCapabilities.PlaybackSpeedRealRatio;

        /// <summary>
        /// Gets the current playback sequences.
        /// </summary>
        public List<IDateTimeRange> PlaybackSequencesList => new List<IDateTimeRange>();
        /// <summary>
        /// Gets or set the number of milliseconds to add to the play out client cache
        /// </summary>
        public TimeSpan PlayOutBufferCache { get; set; }

        /// <summary>
        /// Gets or set the playback speed.
        /// </summary>
        public PlaySpeed PlaySpeed
        {
            get { return m_playSpeed; }

            set { m_playSpeed = value; }
        }

        /// <summary>
        /// Terminate the current playback.
        /// </summary>
        public void EndPlayback()
        {
        }

        /// <summary>
        /// No video to suppress; this engine carries audio only.
        /// </summary>
        public void ForceNoVideo()
        {
        }

        /// <inheritdoc/>
        public IDataSink Sink { get; }

        /// <inheritdoc/>
        public DateTime StartedSince => DateTime.MinValue;

        /// <summary>
        /// Gets the player state.
        /// </summary>
        public PlayerState State => m_isAudioEnabled ? PlayerState.Started : PlayerState.Stopped;

        /// <inheritdoc/>
        public StatisticsCapabilities StatisticsCapabilities => StatisticsCapabilities.None;

        /// <inheritdoc/>
        public StreamingConnectionStatus StreamingConnectionStatus => StreamingConnectionStatus.None;

        /// <summary>
        /// Gets the live video bounds
        /// </summary>
        public IDateTimeRange TimeLineRange => new DateTimeRange(DateTime.MinValue, DateTime.MaxValue);

        #endregion

        #region Event handlers

        /// <inheritdoc cref="IAudioPlayerEngine.BitRateRefreshed" />
        public event EventHandler<BitRateRefreshedEventArgs> BitRateRefreshed
        {
            // Events this engine never raises have empty accessors, so subscribing to them is a
            // no-op.
            add { }
            remove { }
        }

        public event EventHandler<BlockCameraUpdatedEventArgs> BlockCameraUpdated;

        /// <inheritdoc />
        public event EventHandler<BufferingProgressChangedEventArgs> BufferingProgressChanged
        {
            add { }
            remove { }
        }

        /// <inheritdoc cref="IAudioPlayerEngine.BufferingWriteCapacityChanged"/>
        public event EventHandler<BufferingWriteCapacityChangedEventArgs> BufferingWriteCapacityChanged
        {
            add { }
            remove { }
        }

        /// <inheritdoc />
        public event EventHandler<EncodingTypeChangedEventArgs> EncodingTypeChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<FrameReceivedEventArgs> FrameReceived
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

        public event EventHandler<StreamControllerEventArgs> StreamControllerEventRaised
        {
            add { }
            remove { }
        }

        public event EventHandler LivePlaybackModeToggled
        {
            add { }
            remove { }
        }

        public event EventHandler<IpSourceRefreshedEventArgs> MulticastIpSourceRefreshed
        {
            add { }
            remove { }
        }

        /// <inheritdoc cref="IAudioPlayerEngine.NetworkTransportChanged" />
        public event EventHandler NetworkTransportChanged
        {
            add { }
            remove { }
        }

        /// <inheritdoc />
        public event EventHandler<PlaybackBufferEventArgs> PlaybackBufferReady
        {
            add { }
            remove { }
        }

        /// <inheritdoc />
        public event EventHandler<PlaybackSequenceListRetrievedEventArgs> PlaybackSequenceListRetrieved;

        /// <inheritdoc />
        public event EventHandler<PlayerStateChangedEventArgs> PlayerStateChanged;

        public event EventHandler<RtpPacketsLostRefreshedEventArgs> RtpPacketsLostRefreshed
        {
            add { }
            remove { }
        }

        /// <inheritdoc />
        public event EventHandler Started
        {
            add { }
            remove { }
        }

        /// <inheritdoc />
        public event EventHandler Stopped
        {
            add { }
            remove { }
        }

        /// <inheritdoc />
        public event UnhandledExceptionEventHandler UnhandledException
        {
            add { }
            remove { }
        }

        /// <inheritdoc />
        public event EventHandler<EventArgs<StreamInformation>> StreamStatisticsReceived
        {
            add { }
            remove { }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public void Dispose()
        {
            if (!m_isDisposed)
            {
                // Stop disables audio on the paired player before the reference to it is dropped.
                Stop();
                m_pairedVideoPlayer = null;
                m_isDisposed = true;
            }
        }

        /// <inheritdoc/>
        public virtual Task<string> GetStreamingStatusAsync()
        {
            return Task.FromResult(string.Empty);
        }

        /// <summary>
        /// Initializes the engine.
        /// </summary>
        /// <param name="configuration">Player configuration.</param>
        /// <returns>A task that completes when the engine is initialized.</returns>
        public async Task InitializeAsync(IMediaPlayerConfiguration configuration)
        {
            Context = configuration.MediaContext;

            // The video player for the same context must already be registered as running.
            m_pairedVideoPlayer = RunningOmnicastVideoPlayer.Instance.Get(Context);

            if (m_pairedVideoPlayer == null)
            {
                throw new InvalidOperationException("An audio player needs to have a video player with the same Uri playing before being initialized.");
            }

            // Set only once a paired player is found, so a failed lookup leaves the engine
            // uninitialized and later activations do nothing.
            m_isEngineInitialized = true;
            ActivateAudio();

            // Nothing is awaited; this only gives the method its task result.
            await Task.CompletedTask;
        }

        /// <inheritdoc/>
        public void ConfigureAdditionalParameter(string name, object value)
        {
        }

        /// <summary>
        /// Disposes right away and ends with no continuations.
        /// </summary>
        public IEnumerator<IContinuation> DisposeCallflow()
        {
            Dispose();
            yield break;
        }

        /// <inheritdoc />
        public List<IDateTimeRange> GetBufferBoundaries()
        {
            return new List<IDateTimeRange>();
        }

        /// <inheritdoc/>
        public void Pause()
        {
            // Pausing disables the paired player's audio instead of pausing any stream.
            DeactivateAudio();
        }

        /// <inheritdoc/>
        public void PlayLive()
        {
            ActivateAudio();

            // Raised after activating, so it goes out even when audio was already on.
            SendBlockingUpdate();
        }

        /// <inheritdoc/>
        public void Resume()
        {
            ActivateAudio();
        }

        /// <inheritdoc/>
        public void Rewind()
        {
            ActivateAudio();
        }

        /// <inheritdoc/>
        public void Rewind(DateTime seekTime)
        {
            ActivateAudio();
        }

        /// <inheritdoc />
        public void Seek(DateTime seekStartTime, Generation generation)
        {
            ActivateAudio();

            SendBlockingUpdate();
        }

        /// <inheritdoc />
        public void Seek(SeekParameters seekParameters)
        {
            Seek(seekParameters.SeekTime, seekParameters.Generation);
        }

        /// <inheritdoc/>
        public void SetLastRenderedTime(DateTime frameTime)
        {
            // Not implemented.
        }

        /// <inheritdoc />
        public void SetTimeLineRange(DateTime begin, DateTime end)
        {
            // Always reports an empty sequence list whatever range is given.
            PlaybackSequenceListRetrieved.Raise(this, new PlaybackSequenceListRetrievedEventArgs(new List<IDateTimeRange>()));
        }

        /// <inheritdoc/>
        public void Stop()
        {
            DeactivateAudio();

            PlayerStateChanged.Raise(this, new PlayerStateChangedEventArgs(PlayerState.Stopped));

            // Cleared after deactivating, because DeactivateAudio does nothing once this flag is
            // false. Later calls that would activate audio are ignored until InitializeAsync runs
            // again.
            m_isEngineInitialized = false;
        }

        /// <inheritdoc />
        public void SetLoopRange(DateTimeRange loopRange)
        {
        }
        #endregion

        #region Private methods

        private void ActivateAudio()
        {
            // Keeps repeated Play, Resume or Seek calls from enabling audio twice or raising
            // Started again.
            if (m_isEngineInitialized && !m_isAudioEnabled)
            {
                if (m_pairedVideoPlayer.IsEngineInitialized)
                {
                    m_pairedVideoPlayer.EnableAudio();
                    // Set only once audio is on, so a paired video that is not initialized yet
                    // leaves the engine stopped and a later activation tries again.
                    m_isAudioEnabled = true;
                }
                else
                {
                    throw new InvalidOperationException("Cannot play the audio if the video control paired with this audio control is not initialized before");
                }

                // We need this even it is super redundant
                PlayerStateChanged.Raise(this, new PlayerStateChangedEventArgs(PlayerState.Started));
            }
        }

        private void DeactivateAudio()
        {
            if (m_isEngineInitialized && m_isAudioEnabled)
            {
                m_isAudioEnabled = false;
                // A video player that is no longer initialized is skipped, yet audio is still
                // marked as off here.
                if (m_pairedVideoPlayer.IsEngineInitialized)
                {
                    m_pairedVideoPlayer.DisableAudio();
                }
            }
        }

        private void SendBlockingUpdate()
        {
            if (m_blockingUpdateSent)
            {
                return;
            }

            m_blockingUpdateSent = true;
            // Sends a default blocking configuration with the flag set to true.
            BlockCameraUpdated.Raise(this, new BlockCameraUpdatedEventArgs(new Lantedor.Media.BlockingCamera.MediaBlockingConfiguration(), true));
        }
        #endregion
    }
}
