// Stand-in (renderer/decoder): the internal media SDK's video source. No camera stream is decoded here: once
// initialized with a camera the engine knows (or a stand-in G64 file), it makes frames of the camera's size at its
// frame rate on a timer, moves its clock by the play speed, and raises the state and statistics events a real
// source raises. Playing, pausing, seeking, stepping, rewinding and looping act on that clock.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;

namespace Lantedor.Sdk.Media
{
    public abstract class VideoSourceFilterBase : IDisposable
    {
        readonly object m_lock = new object();
        readonly List<PlaybackRange> m_seen = new List<PlaybackRange>();
        Timer m_timer;
        DateTime m_clock;
        DateTime? m_loopStart, m_loopEnd;
        PlaybackRange m_current;
        long m_frameIndex;
        bool m_started;
        int m_ticking;
        [ThreadStatic] static bool t_inTick;

        public event EventHandler<BitRateRefreshedEventArgs> BitRateRefreshed;
        public event EventHandler<BlockCameraUpdatedEventArgs> BlockCameraUpdated;
        public event EventHandler<BufferingProgressChangedEventArgs> BufferingProgressChanged;
        public event EventHandler<BufferingWriteCapacityChangedEventArgs> BufferingWriteCapacityChanged;
        public event EventHandler<FrameRateRefreshedEventArgs> FrameRateRefreshed;
        public event EventHandler<IpSourceRefreshedEventArgs> IpSourceRefreshed;
        public event EventHandler LiveCachingDisabled;
        public event EventHandler<IpSourceRefreshedEventArgs> MulticastIpSourceRefreshed;
        public event EventHandler PlaybackSequenceListRetreived;
        public event EventHandler<PlayerStateChangedEventArgs> PlayerStateChanged;
        public event EventHandler<RtpPacketsLostRefreshedEventArgs> RtpPacketsLostRefreshed;
        public event EventHandler Started;
        public event EventHandler<StartedSinceRefreshedEventArgs> StartedSinceRefreshed;
        public event EventHandler Stopped;
        public event UnhandledExceptionEventHandler UnhandledException;
        public event EventHandler<VideoDimensionRefreshedEventArgs> VideoDimensionRefreshed;

        public bool AllowSharedPlayback { get; set; }
        public double BitRate { get; private set; }
        public Size Dimension { get; private set; }
        public bool EnableSmoothReversePlayback { get; set; }
        public ErrorDetails ErrorDetails { get; private set; }
        public double FrameRate { get; private set; }
        public IPEndPoint IpSource { get; private set; }
        public bool IsEngineInitialized { get; private set; }
        public bool IsLiveCachingEnabled { get; set; }
        public bool IsLooping { get { return m_loopStart.HasValue; } }
        public bool IsOutOfProcess { get; set; }
        public bool IsPlayingLiveStream { get; private set; }
        public DateTime LastRenderedFrameTime { get; private set; }
        public IPEndPoint MulticastIpSource { get; private set; }
        public int NetworkCommandsTimeout { get; set; }
        public uint PacketsLost { get; private set; }
        public List<DateTimeRange> PlaybackSequencesList { get; private set; }
        public float PlaySpeed { get; set; }
        public DateTime StartedSince { get; private set; }
        public PlayerState State { get; private set; }
        public DateTimeRange TimeLineRange { get; private set; }

        protected VideoSourceFilterBase()
        {
            PlaySpeed = 1;
            State = PlayerState.Stopped;
            PlaybackSequencesList = new List<DateTimeRange>();
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid)
        {
            Initialize(sdkEngine, cameraGuid, Guid.Empty, StreamingType.Live, PhysicalAddress.None);
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid, PhysicalAddress networkAdapterBinding)
        {
            Initialize(sdkEngine, cameraGuid, Guid.Empty, StreamingType.Live, networkAdapterBinding);
        }

        /// <summary>Takes the camera's size, rate and archive from the engine (the stand-in server).</summary>
        public void Initialize(IEngine sdkEngine, Guid cameraGuid, Guid clientSubnet, StreamingType streamingType, PhysicalAddress networkAdapterBinding)
        {
            if (sdkEngine == null) throw new SdkException("No engine to initialize the video source with.");
            var camera = sdkEngine.GetCamera(cameraGuid);
            IsEngineInitialized = true;
            Load(camera.Width, camera.Height, camera.FrameRate, new DateTimeRange(camera.ArchiveStart, camera.ArchiveEnd));
        }

        /// <summary>Plays a stand-in G64 file (see G64File) from its first frame.</summary>
        public void OpenFile(string fileName)
        {
            var file = G64File.Read(fileName);
            Load(file.Width, file.Height, file.FrameRate, file.Range);
            lock (m_lock) m_clock = file.Range.StartTime;
        }

        protected void Load(int width, int height, double frameRate, DateTimeRange archive)
        {
            Dimension = new Size(width, height);
            FrameRate = frameRate;
            BitRate = width * height * 12 * frameRate;
            PlaybackSequencesList = new List<DateTimeRange> { archive };
            TimeLineRange = new DateTimeRange(archive.StartTime, archive.EndTime);
            Raise(VideoDimensionRefreshed, new VideoDimensionRefreshedEventArgs(Dimension, Dimension));
            Raise(FrameRateRefreshed, new FrameRateRefreshedEventArgs(FrameRate));
            Raise(BitRateRefreshed, new BitRateRefreshedEventArgs(BitRate));
            Raise(PlaybackSequenceListRetreived, EventArgs.Empty);
        }

        public void PlayLive()
        {
            RequireSource();
            lock (m_lock)
            {
                CloseRange();
                IsPlayingLiveStream = true;
                m_clock = DateTime.UtcNow;
                PlaySpeed = 1;
            }
            Play(PlayerState.Playing);
        }

        /// <summary>Plays the archive from seekTime.</summary>
        public void Seek(DateTime seekStartTime)
        {
            RequireSource();
            lock (m_lock)
            {
                CloseRange();
                IsPlayingLiveStream = false;
                m_clock = seekStartTime;
                if (PlaySpeed <= 0) PlaySpeed = 1;
            }
            Play(PlayerState.Playing);
        }

        public void Rewind()
        {
            Rewind(LastRenderedFrameTime == default(DateTime) ? m_clock : LastRenderedFrameTime);
        }

        public void Rewind(DateTime seekTime)
        {
            RequireSource();
            lock (m_lock)
            {
                CloseRange();
                IsPlayingLiveStream = false;
                m_clock = seekTime;
                PlaySpeed = -Math.Abs(PlaySpeed == 0 ? 1 : PlaySpeed);
            }
            Play(PlayerState.Rewinding);
        }

        public void Pause()
        {
            RequireSource();
            StopTimer();
            lock (m_lock)
            {
                // Each tick moves the clock past the frame it rendered: a pause stays on that frame.
                if (m_current != null) m_clock = LastRenderedFrameTime;
                CloseRange();
            }
            SetState(PlayerState.Paused);
        }

        public void ResumePlaying()
        {
            RequireSource();
            Play(PlaySpeed < 0 ? PlayerState.Rewinding : PlayerState.Playing);
        }

        public void PlayNextFrame()
        {
            Step(1);
        }

        public void PlayPreviousFrame()
        {
            Step(-1);
        }

        public void Stop()
        {
            StopTimer();
            lock (m_lock) CloseRange();
            bool wasStarted = m_started;
            m_started = false;
            SetState(PlayerState.Stopped);
            if (wasStarted) Raise(Stopped, EventArgs.Empty);
        }

        public void SetLoopRange(DateTime startTime, DateTime endTime)
        {
            if (endTime <= startTime) throw new SdkException("The loop must end after it starts.");
            lock (m_lock)
            {
                m_loopStart = startTime;
                m_loopEnd = endTime;
            }
        }

        public void GetLoopRange(out DateTime startTime, out DateTime endTime)
        {
            lock (m_lock)
            {
                startTime = m_loopStart ?? DateTime.MinValue;
                endTime = m_loopEnd ?? DateTime.MinValue;
            }
        }

        public void RemoveLoop()
        {
            lock (m_lock) m_loopStart = m_loopEnd = null;
        }

        public void SetTimeLineRange(DateTime begin, DateTime end)
        {
            TimeLineRange = new DateTimeRange(begin, end);
        }

        /// <summary>The archive ranges played so far (what a real source keeps in its buffer).</summary>
        public List<DateTimeRange> GetBufferBoundaries()
        {
            lock (m_lock)
            {
                CloseRange();
                return m_seen.ConvertAll(r => new DateTimeRange(r.StartTime, r.EndTime));
            }
        }

        /// <summary>The archive ranges played so far, each with the wall-clock time it was seen within.</summary>
        public PlaybackAuditReport GetPlaybackAuditReport()
        {
            lock (m_lock)
            {
                CloseRange();
                return new PlaybackAuditReport(new List<PlaybackRange>(m_seen));
            }
        }

        public virtual void Dispose()
        {
            StopTimer();
            State = PlayerState.Stopped;
        }

        /// <summary>Called for each frame made, with the source's clock.</summary>
        protected abstract void OnFrame(DateTime frameTime, bool isKeyFrame);

        /// <summary>A YUV420 frame of the source's size: a moving luma ramp, neutral chroma.</summary>
        protected DecodedFrameContent MakeFrame(long index)
        {
            int width = (int)Dimension.Width, height = (int)Dimension.Height;
            var y = new byte[width * height];
            for (int row = 0; row < height; row++)
                for (int col = 0; col < width; col++)
                    y[row * width + col] = (byte)(col + row + index);
            var chroma = new byte[((width + 1) / 2) * ((height + 1) / 2)];
            for (int i = 0; i < chroma.Length; i++) chroma[i] = 128;
            return new DecodedFrameContent(width, height, y, chroma, (byte[])chroma.Clone());
        }

        protected void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null) handler(this, e);
        }

        protected void Raise(EventHandler handler, EventArgs e)
        {
            if (handler != null) handler(this, e);
        }

        void RequireSource()
        {
            if (FrameRate <= 0) throw new SdkException("The video source is not initialized.");
        }

        void Play(PlayerState state)
        {
            bool first = !m_started;
            m_started = true;
            if (first)
            {
                SetState(PlayerState.Starting);
                StartedSince = DateTime.UtcNow;
                Raise(Started, EventArgs.Empty);
                Raise(StartedSinceRefreshed, new StartedSinceRefreshedEventArgs(StartedSince));
            }
            SetState(state);
            var period = TimeSpan.FromSeconds(1 / FrameRate);
            lock (m_lock)
            {
                // The timer is its ticks' state: a tick moves the clock only while its timer runs.
                if (m_timer == null) (m_timer = new Timer(Tick)).Change(TimeSpan.Zero, period);
            }
        }

        void Step(int frames)
        {
            RequireSource();
            StopTimer();
            SetState(PlayerState.Paused);
            lock (m_lock) m_clock += TimeSpan.FromSeconds(frames / FrameRate);
            Render();
        }

        void Tick(object state)
        {
            if (Interlocked.Exchange(ref m_ticking, 1) == 1) return;
            t_inTick = true;
            try
            {
                var reached = Render();
                if (reached.HasValue)
                {
                    StopTimer();
                    SetState(reached.Value);
                    return;
                }
                lock (m_lock)
                {
                    if (state != m_timer) return;
                    m_clock += TimeSpan.FromSeconds(PlaySpeed / FrameRate);
                    if (m_loopEnd.HasValue && (PlaySpeed > 0 ? m_clock > m_loopEnd.Value : m_clock < m_loopStart.Value))
                    {
                        CloseRange();
                        m_clock = PlaySpeed > 0 ? m_loopStart.Value : m_loopEnd.Value;
                    }
                }
            }
            catch (Exception exception)
            {
                StopTimer();
                ErrorDetails = new ErrorDetails(ErrorCode.Unknown, exception.Message);
                var handler = UnhandledException;
                if (handler != null) handler(this, new UnhandledExceptionEventArgs(exception, false));
            }
            finally
            {
                t_inTick = false;
                m_ticking = 0;
            }
        }

        /// <summary>Makes the frame at the clock; in the archive, the end or the begin reached when past it.</summary>
        PlayerState? Render()
        {
            DateTime frameTime;
            long index;
            lock (m_lock)
            {
                frameTime = m_clock;
                if (!IsPlayingLiveStream)
                {
                    var archive = PlaybackSequencesList[0];
                    if (frameTime > archive.EndTime) return PlayerState.EndReached;
                    if (frameTime < archive.StartTime) return PlayerState.BeginReached;
                    if (m_current == null) m_current = new PlaybackRange(frameTime, frameTime, new DateTimeRange(DateTime.UtcNow, DateTime.UtcNow));
                    m_current = new PlaybackRange(Min(m_current.StartTime, frameTime), Max(m_current.EndTime, frameTime),
                        new DateTimeRange(m_current.SeenWithin.StartTime, DateTime.UtcNow));
                }
                else
                {
                    m_clock = frameTime = DateTime.UtcNow;
                }
                index = m_frameIndex++;
                LastRenderedFrameTime = frameTime;
            }
            OnFrame(frameTime, index % Math.Max(1, (long)Math.Round(FrameRate)) == 0);
            return null;
        }

        void CloseRange()
        {
            if (m_current != null) m_seen.Add(m_current);
            m_current = null;
        }

        void SetState(PlayerState state)
        {
            if (State == state) return;
            State = state;
            Raise(PlayerStateChanged, new PlayerStateChangedEventArgs(state));
        }

        void StopTimer()
        {
            Timer timer;
            lock (m_lock)
            {
                timer = m_timer;
                m_timer = null;
            }
            if (timer != null)
            {
                using (var done = new ManualResetEvent(false))
                {
                    timer.Dispose(done);
                    if (!t_inTick) done.WaitOne();
                }
            }
        }

        static DateTime Min(DateTime a, DateTime b) { return a < b ? a : b; }

        static DateTime Max(DateTime a, DateTime b) { return a > b ? a : b; }
    }
}
