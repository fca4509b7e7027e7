// Stub (maker's library): whether a player has media to show.
using System;

namespace Lantedor.Media.Video
{
    public class MediaAvailableChangedEventArgs : EventArgs
    {
        public MediaAvailableChangedEventArgs(bool mediaAvailable) { MediaAvailable = mediaAvailable; }
        public bool MediaAvailable { get; private set; }
    }
}
