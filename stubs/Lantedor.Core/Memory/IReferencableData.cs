// Stub (maker's library): data that is given back when its holder releases it.
namespace Lantedor.Memory
{
    public interface IReferencableData
    {
        void Release();
    }
}
