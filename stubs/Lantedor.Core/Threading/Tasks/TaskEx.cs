// Stub (maker's library): lets a task run on without being awaited; its failure is observed so it is not rethrown later.
using System.Threading.Tasks;

namespace Lantedor.Threading.Tasks
{
    public static class TaskEx
    {
        public static void FireAndForget(Task task)
        {
            task.ContinueWith(t => { var unused = t.Exception; }, TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
