// Stub (maker's library): a place log lines go to. The loggers write to System.Diagnostics.Trace, so a target
// is a trace listener that is added on Initialize and removed on Dispose.
using System;
using System.Diagnostics;

namespace Lantedor.Diagnostics.Logging.Targets.Core
{
    public abstract class LogTarget : IDisposable
    {
        private TraceListener m_listener;

        /// <summary>Creates the listener that writes this target's lines.</summary>
        protected abstract TraceListener CreateListener(LogTargetConfig config);

        public void Initialize(LogTargetConfig config)
        {
            m_listener = CreateListener(config);
            Trace.Listeners.Add(m_listener);
            Trace.AutoFlush = true;
        }

        public void Dispose()
        {
            if (m_listener != null)
            {
                Trace.Listeners.Remove(m_listener);
                m_listener.Dispose();
                m_listener = null;
            }
        }
    }
}
