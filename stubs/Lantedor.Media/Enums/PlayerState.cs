// Stub (maker's library): the state a media player engine reports.
namespace Lantedor.Media.Enums
{
    public enum PlayerState
    {
        Stopped,
        Started,
        Buffering,
        ClipNotAvailable,
        Connecting,
        EndOfClip,
        EngineFailure,
        Error,
        FastForward,
        Idle,
        KeyFrameOnlyPlayback,
        MediaError,
        NoCameraState,
        NoContent,
        NoVideoSequenceAvailable,
        OnLine,
        Opening,
        Pause,
        Paused,
        PlaySpeed,
        Playing,
        PlayingBackward,
        PlayingForward,
        PlayingMotionSearch,
        Rewind,
        RewindPlaying,
        Seeking,
        WaitingForArchiverData,
    }
}
