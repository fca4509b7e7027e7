// Stub (maker's library): a log target writing the log lines to the file its configuration names.
using System.Diagnostics;
using Lantedor.Diagnostics.Logging.Targets.Core;

namespace Lantedor.Diagnostics.Logging.Targets
{
    public class FileLogTarget : LogTarget
    {
        protected override TraceListener CreateListener(LogTargetConfig config) => new TextWriterTraceListener(config.FileName);
    }
}
