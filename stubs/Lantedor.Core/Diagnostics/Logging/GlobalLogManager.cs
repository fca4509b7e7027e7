// Stub (maker's library): creates loggers named after their owner (and the parent logger's name when given).
namespace Lantedor.Diagnostics.Logging
{
    public static class GlobalLogManager
    {
        public static ILogger GetClassLogger(System.Type type)
        {
            return new Logger(type.Name);
        }

        public static IInstanceLogger CreateInstanceLogger(object instance, string name = null)
        {
            string typeName = instance?.GetType().Name ?? "Logger";
            return new Logger(string.IsNullOrEmpty(name) ? typeName : name + "." + typeName);
        }
    }
}
