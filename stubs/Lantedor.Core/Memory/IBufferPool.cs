// Stub (maker's library): a pool of memory buffers.
namespace Lantedor.Memory
{
    public interface IBufferPool
    {
        /// <summary>A buffer of at least the given size, from the pool when one is free.</summary>
        byte[] Rent(int size);

        /// <summary>Gives a buffer back to the pool.</summary>
        void Return(byte[] buffer);
    }
}
