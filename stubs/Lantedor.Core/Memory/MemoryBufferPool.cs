// Stub (maker's library): a named pool of managed buffers; given-back buffers are used again for the same size.
using System;
using System.Collections.Concurrent;

namespace Lantedor.Memory
{
    public class MemoryBufferPool : ISharedBufferPool, IDisposable
    {
        private ConcurrentBag<byte[]> m_free = new ConcurrentBag<byte[]>();

        public MemoryBufferPool(string name) => Name = name;

        public string Name { get; }

        public byte[] Rent(int size)
        {
            var free = m_free ?? throw new ObjectDisposedException(Name);
            return free.TryTake(out byte[] buffer) && buffer.Length >= size ? buffer : new byte[size];
        }

        public void Return(byte[] buffer) => m_free?.Add(buffer);

        public void Dispose() => m_free = null;
    }
}
