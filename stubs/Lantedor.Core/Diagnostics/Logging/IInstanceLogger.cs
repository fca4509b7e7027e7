// Stub (maker's library): the logger of one object, as GlobalLogManager.CreateInstanceLogger hands it out.
namespace Lantedor.Diagnostics.Logging
{
    public interface IInstanceLogger : ILogger
    {
        bool IsDebugEnabled { get; }
    }
}
