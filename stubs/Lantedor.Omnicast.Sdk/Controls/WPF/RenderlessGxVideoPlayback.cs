// Stand-in (device): the vendor SDK's renderless playback control. It plays the sequences the directory
// stand-in holds for the camera: a position that moves at the play speed (negative: backward), looping
// inside the loop range when looping is on, state changes and frames raised as the control's events.
using System;
using System.Linq;
using Lantedor.Omnicast.Sdk.Events;
using Lantedor.Omnicast.Sdk.Types;

namespace Lantedor.Omnicast.Sdk.Controls.WPF
{
    public class RenderlessGxVideoPlayback : GxVideoControl
    {
        private readonly object m_lock = new object();
        private DateTime m_position;
        private DateTime m_lastFrameClock;
        private DateTime m_start, m_end, m_loopStart, m_loopEnd;
        private double m_speed = 1.0;
        private bool m_renderingStarted;
        private Guid m_cameraGuid;
        private ErrorCode m_lastError;

        public event EventHandler<AsyncSequenceOpenedEventArgs> AsyncSequenceOpened;
        public event EventHandler<FrameReceivedEventArgs> FrameReceived;
        public event EventHandler NetworkChannelClosed;
        public event EventHandler RenderingStarted;
        public event EventHandler<VideoPlaybackStateChangedEventArgs> VideoPlaybackStateChanged;

        /// <summary>
        /// AudioEnable is only stored in this stub and no audio plays, unlike the SDK control,
        /// where it turns on the sequence's audio.
        /// </summary>
        public bool AudioEnable { get; set; }
        public bool LoopingEnable { get; set; }
        public PlaybackState State { get; private set; }

        public ErrorCode GetLastError(out string message)
        {
            message = m_lastError == ErrorCode.UnitPlaybackUnavailable ? "The archiver is not known to the directory."
                : m_lastError == ErrorCode.Unknown ? "No recorded video in the range asked." : string.Empty;
            return m_lastError;
        }

        public void GetLoopRange(out DateTime startTime, out DateTime endTime)
        {
            startTime = m_loopStart;
            endTime = m_loopEnd;
        }

        public void SetLoopRange(DateTime startTime, DateTime endTime)
        {
            m_loopStart = startTime;
            m_loopEnd = endTime;
        }

        /// <summary>
        /// The async flag is ignored in this stub: AsyncSequenceOpened is raised before this
        /// returns whatever its value, unlike the SDK, where an asynchronous open reports later.
        /// </summary>
        public void OpenSequenceArchiver(Guid cameraGuid, Guid archiverGuid, DateTime startTime, DateTime endTime, bool async)
        {
            StopFrames();
            m_cameraGuid = cameraGuid;
            m_start = startTime;
            m_end = endTime;
            m_position = startTime;
            m_renderingStarted = false;
            SetState(PlaybackState.Starting);
            bool containsVideo = Proxy != null && Proxy.IsLoggedOn && GxDirectoryStandIn.FindSequences(cameraGuid, startTime, endTime)
                .Any(s => archiverGuid == Guid.Empty || s.Item2 == archiverGuid);
            m_lastError = containsVideo ? ErrorCode.None
                : archiverGuid != Guid.Empty && GxDirectoryStandIn.FindEntity(archiverGuid) == null ? ErrorCode.UnitPlaybackUnavailable : ErrorCode.Unknown;
            AsyncSequenceOpened?.Invoke(this, new AsyncSequenceOpenedEventArgs(containsVideo));
            if (!containsVideo)
                SetState(PlaybackState.Error);
        }

        public void CloseSequence()
        {
            StopFrames();
            SetState(PlaybackState.NotInitialized);
        }

        public void Play()
        {
            if (State == PlaybackState.Error || State == PlaybackState.NotInitialized)
                return;
            m_lastFrameClock = DateTime.UtcNow;
            if (StartFrames(m_cameraGuid))
                SetState(PlaybackState.Play);
        }

        public void Pause()
        {
            StopFrames();
            SetState(PlaybackState.Advanced);
        }

        public void Stop()
        {
            StopFrames();
            SetState(PlaybackState.NotInitialized);
        }

        public void Seek(DateTime seekTime)
        {
            SetState(PlaybackState.Seeking);
            lock (m_lock) m_position = seekTime;
            SetState(PlaybackState.SeekCompleted);
        }

        public void SeekNextFrame()
        {
            StepFrame(1);
        }

        public void SeekPreviousKeyFrame()
        {
            StepFrame(-1);
        }

        /// <summary>Speed in hundredths of the normal speed (100 = normal).</summary>
        public void SetPlaySpeed(PlaybackSpeed speed)
        {
            m_speed = (int)speed / 100.0;
        }

        public void FastForwardKeyFrame(int speed)
        {
            m_speed = Math.Abs(speed);
        }

        public void FastReverseKeyFrame(int speed)
        {
            m_speed = -Math.Abs(speed);
        }

        private void StepFrame(int direction)
        {
            StopFrames();
            if (Camera == null && !StartFrames(m_cameraGuid))
                return;
            StopFrames();
            lock (m_lock) m_position = m_position.AddSeconds(direction / Camera.FrameRate);
            SendFrame();
            SetState(PlaybackState.Advanced);
        }

        protected override DateTime? NextFrameTime()
        {
            lock (m_lock)
            {
                DateTime now = DateTime.UtcNow;
                if (State == PlaybackState.Play)
                    m_position = m_position.AddTicks((long)((now - m_lastFrameClock).Ticks * m_speed));
                m_lastFrameClock = now;
                if (LoopingEnable && m_loopEnd > m_loopStart && (m_position > m_loopEnd || m_position < m_loopStart))
                    m_position = m_speed >= 0 ? m_loopStart : m_loopEnd;
                if (m_position > m_end || m_position < m_start)
                {
                    SetState(PlaybackState.EndOfSequence);
                    return null;
                }
                return m_position;
            }
        }

        protected override void OnFrameSent(DateTime frameTime)
        {
            if (!m_renderingStarted)
            {
                m_renderingStarted = true;
                RenderingStarted?.Invoke(this, EventArgs.Empty);
            }
            FrameReceived?.Invoke(this, new FrameReceivedEventArgs(frameTime, -1, Camera.Width * Camera.Height));
        }

        private void SetState(PlaybackState state)
        {
            if (State == state)
                return;
            State = state;
            VideoPlaybackStateChanged?.Invoke(this, new VideoPlaybackStateChangedEventArgs(state));
        }
    }
}
