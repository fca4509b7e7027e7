// Stub (maker's library): a buffer pool that several frames draw from.
namespace Lantedor.Memory
{
    public interface ISharedBufferPool : IBufferPool
    {
    }
}
