// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.MediaPlayerSynchronizerState, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media
{
    public enum MediaPlayerSynchronizerState
    {
        Playing,
        Paused,
        Rewinding,
        PlayingLive,
        Buffering,
        Initializing,
        WaitingForArchiverData,
        Stopped
    }
}
