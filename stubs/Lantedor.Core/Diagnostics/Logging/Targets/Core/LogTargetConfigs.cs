// Stub (maker's library): the log targets of a configuration file (<LogTargetConfigs><LogTargets><LogTargetConfig .../>).
using System.Collections.Generic;
using Lantedor.Configuration;

namespace Lantedor.Diagnostics.Logging.Targets.Core
{
    [ConfigurationClass(DefaultName = "LogTargetConfigs")]
    public class LogTargetConfigs
    {
        [ConfigurationProperty]
        public List<LogTargetConfig> LogTargets { get; set; }
    }
}
