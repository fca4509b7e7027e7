// Stub (maker's library): internal media SDK type, whether the cache keeps up with the stream.
using System;

namespace Lantedor.Sdk.Media
{
    public class BufferingWriteCapacityChangedEventArgs : EventArgs
    {
        public BufferingWriteCapacityChangedEventArgs(bool isAbleToWriteFastEnough)
        {
            IsAbleToWriteFastEnough = isAbleToWriteFastEnough;
        }

        public bool IsAbleToWriteFastEnough { get; private set; }
    }
}
