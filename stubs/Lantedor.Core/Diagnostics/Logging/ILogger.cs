// Stub (maker's library): the logger interface; GlobalLogManager hands out the working one (Logger).
using System;

namespace Lantedor.Diagnostics.Logging
{
    public interface ILogger : IDisposable
    {
        string Name { get; }

        /// <summary>Null when the level is off, so callers write Info?.Trace(...).</summary>
        LevelLogger Info { get; }
        LevelLogger Debug { get; }
        LevelLogger Warning { get; }

        bool IsInformationEnabled { get; }

        void TraceInformation(string message);
        void TraceInformation(string format, params object[] args);
        void TraceInformation(Exception ex, string format, params object[] args);
        void TraceDebug(string format, params object[] args);
        void TraceError(string format, params object[] args);
        bool IsPerformanceEnabled { get; }
        void TracePerformance(string format, params object[] args);
        void Trace(LogSeverity severity, TraceEntry entry);
        void TraceWarning(string format, params object[] args);
        void TraceWarning(Exception ex, string format, params object[] args);
        void TraceError(Exception ex, string format, params object[] args);
        void Assert(bool condition, string message);
        void TraceDebug(TraceEntry entry);
        void TraceError(TraceEntry entry);
    }
}
