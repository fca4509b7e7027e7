// Stand-in (media engine): a frame a player hands to its listeners, kept alive by a reference count: the player
// holds one reference while it raises the event; a listener that keeps the frame adds one and releases it later.
using System;
using System.Threading;

namespace Lantedor.Media.Events
{
    public class FrameReceivedEventArgs : EventArgs
    {
        private int m_references = 1;

        public void AddRef()
        {
            if (Interlocked.Increment(ref m_references) <= 1)
                throw new ObjectDisposedException(nameof(FrameReceivedEventArgs));
        }

        public void Release()
        {
            if (Interlocked.Decrement(ref m_references) < 0)
                throw new ObjectDisposedException(nameof(FrameReceivedEventArgs));
        }
    }
}
