// Stub (maker's library): data kept alive by a reference count.
namespace Lantedor.Memory
{
    public interface IReferencableData
    {
        void AddRef();

        void Release();
    }
}
