/*
 * Converts Ptz coordinates between bridge and internal types. ToInternal reads the internal
 * instance held by the bridge object, and ToBridge wraps an internal value in a new bridge object.
 */
namespace Lantedor
{
    static class PtzCoordinatesExtentions
    {
        [BridgeConversion(typeof(Sdk.Media.Bridge.Ptz.PtzCoordinates), typeof(Sdk.Media.Ptz.PtzCoordinates), false)]
        internal static Sdk.Media.Ptz.PtzCoordinates ToInternal(this Sdk.Media.Bridge.Ptz.PtzCoordinates instance)
        {
            // Null input returns null.
            return instance == null ? null : instance.PtzCoordinatesInstance; 
        }
        
        [BridgeConversion(typeof(Sdk.Media.Ptz.PtzCoordinates), typeof(Sdk.Media.Bridge.Ptz.PtzCoordinates), true)]
        internal static Sdk.Media.Bridge.Ptz.PtzCoordinates ToBridge(this Sdk.Media.Ptz.PtzCoordinates instance)
        {
            return instance == null ? null : new Sdk.Media.Bridge.Ptz.PtzCoordinates(instance); 
        }
    }
}
