/*
 * Converts Ptz coordinate event args between the bridge Ptz namespace and the internal Ptz
 * namespace. Bridge args are unwrapped to the internal instance they hold, and internal args are
 * wrapped in a newly built bridge object.
 */
namespace Lantedor
{
    static class PtzCoordinatesEventArgsExtentions
    {
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesEventArgs), typeof(Sdk.Media.Ptz.PtzCoordinatesEventArgs), false)]
        internal static Sdk.Media.Ptz.PtzCoordinatesEventArgs ToInternal(this Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesEventArgs instance)
        {
            return instance == null ? null : instance.PtzCoordinatesEventArgsInstance; 
        }
        
        [BridgeConversion(typeof(Sdk.Media.Ptz.PtzCoordinatesEventArgs), typeof(Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesEventArgs), true)]
        internal static Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesEventArgs ToBridge(this Sdk.Media.Ptz.PtzCoordinatesEventArgs instance)
        {
            // Null stays null; otherwise a new wrapper is made on every call.
            return instance == null ? null : new Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesEventArgs(instance); 
        }
    }
}
