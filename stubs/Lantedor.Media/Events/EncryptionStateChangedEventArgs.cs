// Stand-in (media engine): the video a player receives became encrypted, or clear again.
using System;

namespace Lantedor.Media.Events
{
    public class EncryptionStateChangedEventArgs : EventArgs
    {
        public EncryptionStateChangedEventArgs(bool isEncrypted) => IsEncrypted = isEncrypted;

        public bool IsEncrypted { get; }
    }
}
