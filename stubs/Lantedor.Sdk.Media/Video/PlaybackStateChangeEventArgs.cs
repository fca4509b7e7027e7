// Stub (maker's library): internal media SDK type, new playback state.
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class PlaybackStateChangeEventArgs : EventArgs
    {
        public PlaybackStateChangeEventArgs(PlaybackState state)
        {
            State = state;
        }

        public PlaybackState State { get; private set; }
    }
}
