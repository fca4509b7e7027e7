// Stub (maker's library): the logger GlobalLogManager creates; writes one line per entry to System.Diagnostics.Trace.
using System;

namespace Lantedor.Diagnostics.Logging
{
    internal sealed class Logger : IInstanceLogger
    {
        public Logger(string name)
        {
            Name = name;
            Info = new LevelLogger(this, "Info");
            Debug = new LevelLogger(this, "Debug");
            Warning = new LevelLogger(this, "Warning");
        }

        public string Name { get; }
        public LevelLogger Info { get; private set; }
        public LevelLogger Debug { get; private set; }
        public LevelLogger Warning { get; private set; }
        public bool IsInformationEnabled => Info != null;
        public bool IsDebugEnabled => Debug != null;

        internal void Write(string level, string message)
        {
            System.Diagnostics.Trace.WriteLine($"{DateTime.UtcNow:O} {level} [{Name}] {message}");
        }

        private static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        public void TraceInformation(string message) => Write("Info", message);
        public void TraceInformation(string format, params object[] args) => Write("Info", Format(format, args));
        public bool IsPerformanceEnabled => false;
        public void TracePerformance(string format, params object[] args) => Write("Performance", Format(format, args));
        public void Trace(LogSeverity severity, TraceEntry entry) => Write(severity.ToString(), entry.Message + (entry.DetailedMessage == null ? string.Empty : " " + entry.DetailedMessage));
        public void TraceWarning(string format, params object[] args) => Write("Warning", Format(format, args));
        public void TraceWarning(Exception ex, string format, params object[] args) => Write("Warning", Format(format, args) + " " + ex);
        public void TraceError(Exception ex, string format, params object[] args) => Write("Error", Format(format, args) + " " + ex);
        public void TraceError(string format, params object[] args) => Write("Error", Format(format, args));

        public void TraceInformation(Exception ex, string format, params object[] args) => Write("Info", Format(format, args) + " " + ex);
        public void TraceDebug(string format, params object[] args) => Write("Debug", Format(format, args));
        public void TraceDebug(TraceEntry entry) => Write("Debug", entry.ToString());
        public void TraceError(TraceEntry entry) => Write("Error", entry.ToString());

        public void Assert(bool condition, string message)
        {
            if (!condition)
            {
                Write("Error", "Assertion failed: " + message);
            }
        }

        /// <summary>A disposed logger writes nothing more through its levels.</summary>
        public void Dispose()
        {
            Info = Debug = Warning = null;
        }
    }
}
