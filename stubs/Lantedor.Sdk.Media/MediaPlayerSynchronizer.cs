// Stand-in (renderer): the internal media SDK's player synchronizer. It keeps one clock for its players and sends
// each command to every registered player.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sdk.Media
{
    /// <summary>
    /// Sends each command to every registered player and keeps one shared clock; null and duplicate
    /// players are refused. After running the command on each player, Apply records the time it was
    /// given, the moment it was applied and the new state. CurrentSynchronizationTime works forward
    /// from that record: live gives now, playing adds the elapsed time times the speed factor,
    /// rewinding subtracts it, and any other state holds the time still. For example, seeking to T
    /// at Speed2X reads T plus 60 s after 30 s. Setting PlaySpeed first fixes the current time, so
    /// the clock does not jump.
    /// </summary>
    public class MediaPlayerSynchronizer : IDisposable
    {
        readonly List<MediaPlayer> m_players = new List<MediaPlayer>();
        DateTime m_time;
        DateTime m_timeSetAt = DateTime.UtcNow;
        PlaySpeed m_playSpeed = PlaySpeed.Speed1X;

        public MediaPlayerSynchronizerState State { get; private set; } = MediaPlayerSynchronizerState.Stopped;
        public bool IsSynchronizationActive { get { return m_players.Count > 0; } }
        public bool IsPlayingLive { get { return State == MediaPlayerSynchronizerState.PlayingLive; } }
        public bool IsFrameByFrameSupported { get { return m_players.All(p => (p.FeatureCapabilities & FeatureCapabilities.PlayNextFramePlaybackCommand) != 0); } }
        public bool IsSmoothReverseSupported { get { return m_players.All(p => (p.FeatureCapabilities & FeatureCapabilities.SmoothReversePlayback) != 0); } }
        public bool IsLooping { get { return m_players.Any(p => p.IsLooping); } }

        public PlaySpeed PlaySpeed
        {
            get { return m_playSpeed; }
            set
            {
                m_time = CurrentSynchronizationTime;
                m_timeSetAt = DateTime.UtcNow;
                m_playSpeed = value;
                foreach (var player in m_players) player.PlaySpeed = value;
            }
        }

        /// <summary>Live: now; in the archive: the last time asked, moved on by the speed while playing or rewinding.</summary>
        public DateTime CurrentSynchronizationTime
        {
            get
            {
                if (State == MediaPlayerSynchronizerState.PlayingLive) return DateTime.UtcNow;
                double factor = SpeedFactor(m_playSpeed);
                if (State == MediaPlayerSynchronizerState.Playing) return m_time + TimeSpan.FromTicks((long)((DateTime.UtcNow - m_timeSetAt).Ticks * factor));
                if (State == MediaPlayerSynchronizerState.Rewinding) return m_time - TimeSpan.FromTicks((long)((DateTime.UtcNow - m_timeSetAt).Ticks * factor));
                return m_time;
            }
        }

        public bool RegisterMediaPlayer(MediaPlayer mediaPlayer)
        {
            if (mediaPlayer == null || m_players.Contains(mediaPlayer)) return false;
            m_players.Add(mediaPlayer);
            return true;
        }

        public bool UnregisterMediaPlayer(MediaPlayer mediaPlayer)
        {
            return m_players.Remove(mediaPlayer);
        }

        public bool IsSynchingMediaPlayer(MediaPlayer mediaPlayer)
        {
            return m_players.Contains(mediaPlayer);
        }

        public void PlayLive()
        {
            Apply(MediaPlayerSynchronizerState.PlayingLive, DateTime.UtcNow, p => p.PlayLive());
        }

        public void PlayArchive(DateTime seektime)
        {
            Apply(MediaPlayerSynchronizerState.Playing, seektime, p => p.PlayArchive(seektime));
        }

        public void Seek(DateTime seekStartTime)
        {
            Apply(MediaPlayerSynchronizerState.Playing, seekStartTime, p => p.Seek(seekStartTime));
        }

        public void Pause()
        {
            Apply(MediaPlayerSynchronizerState.Paused, CurrentSynchronizationTime, p => p.Pause());
        }

        public void ResumePlaying()
        {
            Apply(MediaPlayerSynchronizerState.Playing, CurrentSynchronizationTime, p => p.ResumePlaying());
        }

        public void Rewind()
        {
            var time = CurrentSynchronizationTime;
            Apply(MediaPlayerSynchronizerState.Rewinding, time, p => p.Rewind(time));
        }

        public void PlayNextFrame()
        {
            Apply(MediaPlayerSynchronizerState.Paused, CurrentSynchronizationTime, p => p.PlayNextFrame());
        }

        public void PlayPreviousFrame()
        {
            Apply(MediaPlayerSynchronizerState.Paused, CurrentSynchronizationTime, p => p.PlayPreviousFrame());
        }

        public void SetTimeLineRange(DateTime begin, DateTime end)
        {
            foreach (var player in m_players) player.SetTimeLineRange(begin, end);
        }

        public bool TryGetLoopRange(out DateTime start, out DateTime end)
        {
            start = end = DateTime.MinValue;
            var looping = m_players.FirstOrDefault(p => p.IsLooping);
            if (looping == null) return false;
            looping.GetLoopRange(out start, out end);
            return true;
        }

        public void Dispose()
        {
            m_players.Clear();
            State = MediaPlayerSynchronizerState.Stopped;
        }

        void Apply(MediaPlayerSynchronizerState state, DateTime time, Action<MediaPlayer> command)
        {
            foreach (var player in m_players) command(player);
            m_time = time;
            m_timeSetAt = DateTime.UtcNow;
            State = state;
        }

        static double SpeedFactor(PlaySpeed speed)
        {
            switch (speed)
            {
                case PlaySpeed.SpeedHalfX: return 0.5;
                case PlaySpeed.SpeedThirdX: return 1 / 3.0;
                case PlaySpeed.SpeedQuarterX: return 0.25;
                case PlaySpeed.SpeedOneEigthX: return 0.125;
                default: return (int)speed;
            }
        }
    }
}
