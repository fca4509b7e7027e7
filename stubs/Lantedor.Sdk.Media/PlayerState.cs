// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.PlayerState, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media
{
    public enum PlayerState
    {
        Buffering,
        Playing,
        Starting,
        Paused,
        Stopped,
        Stopping,
        Rewinding,
        BeginReached,
        EndReached,
        WaitingForArchiverData,
        NoVideoSequenceAvailable,
        Error,
        DelayedSeek
    }
}
