// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.Video.PlaybackState, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media.Video
{
    public enum PlaybackState
    {
        Stopped = 0,
        Preparing = 1,
        Playing = 2,
        Paused = 3,
        Rewinding = 4,
        Buffering = 5,
        NoVideoSequenceAtCurrentTime = 6,
        BeginningOfSequenceReached = 7,
        EndOfSequenceReached = 8
    }
}
