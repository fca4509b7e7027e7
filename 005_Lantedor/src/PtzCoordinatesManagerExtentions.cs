/*
 * Converts the PTZ coordinates manager between its bridge and internal types in both directions,
 * with null mapping to null either way. The internal form is read from the bridge object's
 * property, and the bridge form is built by wrapping the internal object.
 */
namespace Lantedor
{
    using Lantedor.Sdk.Media.Bridge.Ptz;
    using Lantedor.Sdk.Media.Ptz;
    using Lantedor.Sdk;

    /// <summary>
    /// Bridge extentions for class <see cref="Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesManager"/>
    /// </summary>
    internal static class PtzCoordinatesManagerExtentions
    {
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesManager), typeof(Lantedor.Sdk.Media.Ptz.PtzCoordinatesManager), false)]
        internal static Lantedor.Sdk.Media.Ptz.PtzCoordinatesManager ToInternal(this Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesManager instance)
        {
            if (instance == null)
            {
                return null;
            }

            return instance.PtzCoordinatesManagerInstance;
        }

        [BridgeConversion(typeof(Lantedor.Sdk.Media.Ptz.PtzCoordinatesManager), typeof(Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesManager), true)]
        internal static Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesManager ToBridge(this Lantedor.Sdk.Media.Ptz.PtzCoordinatesManager instance)
        {
            // The cast to object makes this a plain reference check, bypassing any overloaded ==
            // operator.
            if ((object)instance == null) return null;
            
            // Each call creates a new wrapper, so repeated calls on one internal instance return
            // distinct bridge objects.
            return new Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesManager(instance);
        }
    }
}
