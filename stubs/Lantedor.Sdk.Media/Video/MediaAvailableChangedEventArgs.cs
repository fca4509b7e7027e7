// Stub (maker's library): internal media SDK type, whether media is available.
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class MediaAvailableChangedEventArgs : EventArgs
    {
        public MediaAvailableChangedEventArgs(bool mediaAvailable)
        {
            MediaAvailable = mediaAvailable;
        }

        public bool MediaAvailable { get; private set; }
    }
}
