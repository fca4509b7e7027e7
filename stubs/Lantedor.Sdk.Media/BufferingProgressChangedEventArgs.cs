// Stub (maker's library): internal media SDK type, buffering progress of a player.
using System;

namespace Lantedor.Sdk.Media
{
    public class BufferingProgressChangedEventArgs : EventArgs
    {
        public BufferingProgressChangedEventArgs(int bufferingProgressPercentage)
        {
            BufferingProgressPercentage = bufferingProgressPercentage;
        }

        public int BufferingProgressPercentage { get; private set; }
    }
}
