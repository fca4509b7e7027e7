// Stub (maker's library): the logger of one instance (GlobalLogManager.CreateInstanceLogger).
namespace Lantedor.Diagnostics.Logging
{
    public interface IInstanceLogger : ILogger
    {
    }
}
