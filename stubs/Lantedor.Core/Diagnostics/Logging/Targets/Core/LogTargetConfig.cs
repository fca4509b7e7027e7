// Stub (maker's library): one log target of a configuration file: its type and, for a file target, its file.
using Lantedor.Configuration;

namespace Lantedor.Diagnostics.Logging.Targets.Core
{
    public class LogTargetConfig
    {
        [ConfigurationProperty]
        public string AssemblyQualifiedType { get; set; }

        [ConfigurationProperty]
        public string FileName { get; set; }
    }
}
