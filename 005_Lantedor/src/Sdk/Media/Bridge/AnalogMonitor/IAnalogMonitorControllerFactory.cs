namespace Lantedor.Sdk.Media.Bridge.AnalogMonitor
{
    /// <summary>
    /// Defines an interface implemented by analog monitor controller factories.
    /// </summary>
    public interface IAnalogMonitorControllerFactory
    {
        /// <summary>
        /// Creates a new analog monitor controller.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="pluginRoleGuid">The plugin role GUID.</param>
        /// <returns></returns>
        AnalogMonitorController CreateAnalogMonitorController(Sdk.Bridge.Engine engine, System.Guid pluginRoleGuid);
    }

   
}
