// Stub (maker's library): the commands of synchronized playback, sent to every player of a synchronized group.
using System;

namespace Lantedor.Media.SynchronizedPlayback.SynchonizationCommands
{
    public interface IMediaPlayerPlaybackCommand
    {
    }

    public class PlayCommand : IMediaPlayerPlaybackCommand
    {
    }

    public class PauseCommand : IMediaPlayerPlaybackCommand
    {
    }

    public class SeekCommand : IMediaPlayerPlaybackCommand
    {
        public DateTime SeekTo { get; set; }
    }

    public class RewindCommand : IMediaPlayerPlaybackCommand
    {
        public bool SeekBeforeRewinding { get; set; }
        public DateTime SeekTo { get; set; }
    }

    public class SetPlaySpeedCommand : IMediaPlayerPlaybackCommand
    {
        public float PlaySpeed { get; set; }
    }

    public class SwitchToLiveCommand : IMediaPlayerPlaybackCommand
    {
    }

    public class PlayNextFrameCommand : IMediaPlayerPlaybackCommand
    {
    }

    public class PlayPreviousFrameCommand : IMediaPlayerPlaybackCommand
    {
    }
}
