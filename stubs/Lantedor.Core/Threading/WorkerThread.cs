// Stub (maker's library): the maker's worker thread; the extension only holds one in a property.
namespace Lantedor.Threading
{
    public class WorkerThread
    {
    }
}
