// Stand-in (server role): the internal media SDK's factory of analog monitor controllers, for the analog monitor role
// named by its plug-in role id; the engine must be logged on.
using System;

namespace Lantedor.Sdk.Media.AnalogMonitor
{
    public class AnalogMonitorControllerFactory
    {
        public AnalogMonitorController CreateAnalogMonitorController(IEngine engine, Guid pluginRoleGuid)
        {
            if (engine == null || !engine.IsLoggedOn) throw new SdkException("The engine is not logged on.");
            if (pluginRoleGuid == Guid.Empty) throw new SdkException("No analog monitor role.");
            return new AnalogMonitorController(engine, pluginRoleGuid);
        }
    }
}
