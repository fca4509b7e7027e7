// Stub (maker's library): a log target writing the log lines to the file its configuration names (a relative
// name is taken from the program's folder).
using System.Diagnostics;
using Lantedor.Diagnostics.Logging.Targets.Core;

namespace Lantedor.Diagnostics.Logging.Targets
{
    public class FileLogTarget : LogTarget
    {
        protected override TraceListener CreateListener(LogTargetConfig config) => new TextWriterTraceListener(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, config.FileName));
    }
}
