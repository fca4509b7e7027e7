// Stub (maker's library): writes entries for the system's event log; here they go to the trace output as warnings.
using System.Diagnostics;

namespace Lantedor.Diagnostics
{
    public static class EventLogService
    {
        public static void WriteWarningEntry(string message) => Trace.TraceWarning(message);
    }
}
