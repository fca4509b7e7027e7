/*
 * Simulates playback of the sample source, where video exists at every time. Commands move a
 * position, a direction and a speed and go through SetState, which prints and raises
 * PlaybackStateChange only when the state actually changes. The buffer is a single point at the
 * position, and a sequence-list request returns the whole range asked for. SwitchingToLive resets
 * the position to now, pauses, and propagates live, to which SampleMetadata answers with its
 * statistics.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sdk.Media.Bridge;
using Lantedor.Sdk.Media.Bridge.Video;
using Lantedor.Sdk.Media.Extension.Bridge.Video;

namespace SampleMediaExtension
{
    /// <summary>
    /// Playback of the sample source: it keeps a position, a direction, a speed and a state, and
    /// reports (and prints) each change of state. The sample source has video at every time. Going live is told to
    /// the other extensions of the session by a custom message.
    /// </summary>
    public class SamplePlayback : SampleExtension, IVideoPlaybackExtension
    {
        /// <summary>
        /// Starts at the moment of construction, in UTC, and is then moved by commands and by
        /// ReceiveFrameTime.
        /// </summary>
        private DateTime m_position = DateTime.UtcNow;

        public event EventHandler InvalidSequenceList;

        public event EventHandler PlayingModeChange;

        public event EventHandler<BufferingProgressChangedEventArgs> BufferingProgress;

        public event EventHandler<MediaAvailableChangedEventArgs> MediaAvailableChange;

        public event EventHandler<PlaybackStateChangeEventArgs> PlaybackStateChange;

        public VideoPlaybackCapabilities VideoPlaybackCapabilities
        {
            get
            {
                return VideoPlaybackCapabilities.Play | VideoPlaybackCapabilities.Pause | VideoPlaybackCapabilities.Stop
                       | VideoPlaybackCapabilities.Seek | VideoPlaybackCapabilities.PlaySpeed | VideoPlaybackCapabilities.SwitchToLive
                       | VideoPlaybackCapabilities.ShowNextFrame | VideoPlaybackCapabilities.ShowPreviousFrame
                       | VideoPlaybackCapabilities.RewindFromCurrentPosition | VideoPlaybackCapabilities.RewindFromGivenPosition;
            }
        }

        public bool IsForward { get; private set; } = true;

        public bool IsKeyFrameOnly
        {
            get { return false; }
        }

        public float PlaySpeed { get; private set; } = 1;

        public bool SkipHoles { get; set; }

        /// <summary>
        /// Starts at the enum's default value. SetState compares against it, so a first command
        /// asking for that same state raises nothing.
        /// </summary>
        public PlaybackState PlaybackState { get; private set; }

        public bool Initialize(InitializationParameters initializationParameters)
        {
            return !string.IsNullOrEmpty(initializationParameters.VideoUri);
        }

        public List<DateTimeRange> GetBufferBoundaries()
        {
            // The buffer is reported as the current position alone, a range of zero length.
            return new List<DateTimeRange> { new DateTimeRange(m_position, m_position) };
        }

        public List<DateTimeRange> GetKeyFramesOnlyBufferBoundaries()
        {
            return GetBufferBoundaries();
        }

        public void Pause(bool synchronized)
        {
            SetState(PlaybackState.Paused);
        }

        public void ShowNextFrame(bool synchronized)
        {
            // One frame at 30 frames per second is about 33 ms; stepping either way always leaves
            // playback paused.
            m_position = m_position.AddSeconds(1.0 / 30);
            SetState(PlaybackState.Paused);
        }

        public void ShowPreviousFrame(bool synchronized)
        {
            m_position = m_position.AddSeconds(-1.0 / 30);
            SetState(PlaybackState.Paused);
        }

        public void ReceiveFrameTime(DateTime frameTime)
        {
            m_position = frameTime;
        }

        public void ResetSynchronization()
        {
        }

        public void Resume(bool synchronizedCommand)
        {
            // The direction decides the state. After SetPlaySpeed(-2) or a rewind, resuming gives
            // Rewinding; after a Seek it gives Playing.
            SetState(IsForward ? PlaybackState.Playing : PlaybackState.Rewinding);
        }

        public void RewindFrom(DateTime seekTime, bool synchronizedCommand)
        {
            m_position = seekTime;
            // Rewinding from a given time is a jump to that time followed by a rewind from there.
            RewindFromCurrentPosition(synchronizedCommand);
        }

        public void RewindFromCurrentPosition(bool synchronizedCommand)
        {
            IsForward = false;
            SetState(PlaybackState.Rewinding);
        }

        public void Seek(DateTime seekTime, bool synchronizedCommand)
        {
            // A seek always plays forward, whatever the direction was before.
            m_position = seekTime;
            IsForward = true;
            SetState(PlaybackState.Playing);
        }

        public void Stop(bool synchronizedCommand)
        {
            SetState(PlaybackState.Stopped);
        }

        public void StopSynchronization()
        {
        }

        /// <summary>
        /// Only the position and the direction follow the synchronizing time; no state change or
        /// event results.
        /// </summary>
        public void Synchronize(DateTime time, bool forward)
        {
            m_position = time;
            IsForward = forward;
        }

        public IAsyncResult BeginGetPlaybackSequenceList(DateTimeRange dateTimeRange, AsyncCallback callback, object state)
        {
            // Video exists at every time, so the whole range asked for is one sequence. The state
            // becomes the task's AsyncState.
            var task = Task.Factory.StartNew(s => new List<DateTimeRange> { new DateTimeRange(dateTimeRange.StartTime, dateTimeRange.EndTime) }, state);
            if (callback != null)
            {
                task.ContinueWith(t => callback(t));
            }
            return task;
        }

        public List<DateTimeRange> EndGetPlaybackSequenceList(IAsyncResult asyncResult)
        {
            // Blocks until the task ends and needs the task that BeginGetPlaybackSequenceList
            // returned.
            return ((Task<List<DateTimeRange>>)asyncResult).Result;
        }

        /// <summary>
        /// The order is: position to now, then PlayingModeChange, then the pause, and last the live
        /// message. So SampleMetadata's statistics come after the state change.
        /// </summary>
        public void SwitchingToLive()
        {
            m_position = DateTime.UtcNow;
            PlayingModeChange?.Invoke(this, EventArgs.Empty);
            // Live: the playback timeline pauses, as the contract asks.
            SetState(PlaybackState.Paused);
            HostingContext.PropagateCustomMessage("live");
        }

        public void SetPlaySpeed(float playSpeed, bool synchronizedCommand)
        {
            // The sign of the speed gives the direction, and Resume then picks the state. A speed
            // of 4 plays forward and -2 rewinds; 0 is not greater than zero, so it counts as
            // backward and rewinds.
            PlaySpeed = playSpeed;
            IsForward = playSpeed > 0;
            Resume(synchronizedCommand);
        }

        private void SetState(PlaybackState state)
        {
            // Commands for the current state are dropped here. A second Pause, or ShowNextFrame
            // while paused, prints nothing and raises no event, though the frame step still moves
            // the position.
            if (PlaybackState == state)
            {
                return;
            }
            PlaybackState = state;
            Console.WriteLine("{0} ({1}): playback {2}", GetType().Name, FriendlyName, state);
            PlaybackStateChange?.Invoke(this, new PlaybackStateChangeEventArgs(state));
        }
    }
}
