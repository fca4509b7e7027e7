// Stand-in (media engine): a media player. It makes frames of the size and rate of what it plays (the
// StandInCamera of the directory, or the G64 file), on its own thread, at the rate times the play speed; a file
// plays from its position to its end (state End).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Media.Events;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.DirectoryStandIn;
using Lantedor.Video;

namespace Lantedor.Media
{
    public class MediaPlayerProxy : IDisposable
    {
        private readonly object m_lock = new object();
        private readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
        private MediaPlayerConfiguration m_configuration;
        private Size m_size;
        private int m_frameRate;
        private DateTime m_start, m_end, m_position;
        private long m_index;
        private double m_playSpeed = 1;
        private Thread m_thread;
        private bool m_disposed;

        public MediaPlayerProxy(bool isOutOfProcess, bool isDecoding, string name) => Name = name;

        public string Name { get; }

        public event EventHandler<FrameReceivedEventArgs> FrameReceived;

        public event EventHandler<PlayerStateChangedEventArgs> PlayerStateChanged;

        public event EventHandler<EncryptionStateChangedEventArgs> EncryptionStateChanged;

        public PlayerState State { get; private set; } = PlayerState.Stopped;

        public bool IsPlayingLiveStream { get; private set; }

        public bool IsLiveCachingEnabled { get; set; }

        /// <summary>1 is normal speed; 0 holds the picture.</summary>
        public double PlaySpeed
        {
            get => m_playSpeed;
            set { lock (m_lock) { m_playSpeed = value; Monitor.PulseAll(m_lock); } }
        }

        public IAsyncResult BeginInitialize(MediaPlayerConfiguration configuration, AsyncCallback callback, object state)
        {
            var task = Task.Factory.StartNew(_ => Initialize(configuration), state);
            if (callback != null)
                task.ContinueWith(t => callback(t));
            return task;
        }

        public void EndInitialize(IAsyncResult result)
        {
            try
            {
                ((Task)result).Wait();
            }
            catch (AggregateException ex)
            {
                throw ex.InnerException;
            }
        }

        private void Initialize(MediaPlayerConfiguration configuration)
        {
            if (configuration.Usage == MediaComponentUsage.G64File)
            {
                var file = configuration.File.File;
                m_size = new Size(file.Width, file.Height);
                m_frameRate = file.FrameRate;
                m_start = m_position = file.StartTime;
                m_end = file.EndTime;
            }
            else
            {
                var camera = configuration.Platform?.Proxy.EntityManager.GetEntity<IBOCamera>(configuration.Camera) as StandInCamera
                    ?? throw new InvalidOperationException("Camera " + configuration.Camera + " has no stream");
                m_size = new Size(camera.Width, camera.Height);
                m_frameRate = camera.FrameRate;
            }
            m_configuration = configuration;
            m_thread = new Thread(Play) { IsBackground = true, Name = Name };
            m_thread.Start();
        }

        public void ConfigureAdditionalParameter(string name, object value)
        {
            lock (m_lock)
                m_parameters[name] = value;
        }

        public void PlayLive()
        {
            if (m_configuration.Usage != MediaComponentUsage.Live)
                throw new InvalidOperationException("Not a live player");
            lock (m_lock)
                IsPlayingLiveStream = true;
            SetState(PlayerState.Started);
        }

        /// <summary>Moves a file's position (kept within the file); the player goes on in its state.</summary>
        public void Seek(DateTime time)
        {
            lock (m_lock)
            {
                m_position = time < m_start ? m_start : time > m_end ? m_end : time;
                IsPlayingLiveStream = false;
                Monitor.PulseAll(m_lock);
            }
            if (State == PlayerState.End)
                SetState(PlayerState.Stopped);
        }

        public void Resume() => SetState(PlayerState.Started);

        public void Pause()
        {
            lock (m_lock)
                IsPlayingLiveStream = false;
            SetState(PlayerState.Stopped);
        }

        public void Stop() => Pause();

        private void SetState(PlayerState state)
        {
            lock (m_lock)
            {
                State = state;
                Monitor.PulseAll(m_lock);
            }
            PlayerStateChanged?.Invoke(this, new PlayerStateChangedEventArgs(state));
        }

        private void Play()
        {
            while (true)
            {
                DecodedFrameReceivedEventArgs frame;
                lock (m_lock)
                {
                    if (m_disposed)
                        return;
                    if (State != PlayerState.Started || m_playSpeed <= 0)
                    {
                        Monitor.Wait(m_lock, 100);
                        continue;
                    }
                    bool live = m_configuration.Usage == MediaComponentUsage.Live;
                    if (!live && m_position >= m_end)
                    {
                        State = PlayerState.End;
                        frame = null;
                    }
                    else
                    {
                        frame = new DecodedFrameReceivedEventArgs(new VideoFrame(m_size, m_index++), live ? DateTime.UtcNow : m_position);
                        m_position += TimeSpan.FromTicks(TimeSpan.TicksPerSecond / m_frameRate);
                    }
                }
                if (frame == null)
                {
                    PlayerStateChanged?.Invoke(this, new PlayerStateChangedEventArgs(PlayerState.End));
                    continue;
                }
                FrameReceived?.Invoke(this, frame);
                frame.Release();
                lock (m_lock)
                {
                    if (State == PlayerState.Started && !m_disposed)
                        Monitor.Wait(m_lock, TimeSpan.FromTicks((long)(TimeSpan.TicksPerSecond / m_frameRate / Math.Max(m_playSpeed, 0.01))));
                }
            }
        }

        public void Dispose()
        {
            lock (m_lock)
            {
                m_disposed = true;
                Monitor.PulseAll(m_lock);
            }
            if (m_thread != null && m_thread != Thread.CurrentThread)
                m_thread.Join();
        }
    }
}
