// Stub (maker's library): one level of a logger (ILogger.Info, .Debug, .Warning); writes a line per call.
namespace Lantedor.Diagnostics.Logging
{
    public sealed class LevelLogger
    {
        private readonly Logger m_logger;
        private readonly string m_level;

        internal LevelLogger(Logger logger, string level)
        {
            m_logger = logger;
            m_level = level;
        }

        public void Trace(string message)
        {
            m_logger.Write(m_level, message);
        }
    }
}
