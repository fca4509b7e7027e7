/*
 * Converts player state changed event args between bridge and internal forms. The bridge object
 * gives back the internal args it holds, and internal args are wrapped in a newly created bridge
 * object.
 */
namespace Lantedor
{
    static class PlayerStateChangedEventArgsExtentions
    {
        [BridgeConversion(typeof(Sdk.Media.Bridge.PlayerStateChangedEventArgs), typeof(Sdk.Media.PlayerStateChangedEventArgs), false)]
        internal static Sdk.Media.PlayerStateChangedEventArgs ToInternal(this Sdk.Media.Bridge.PlayerStateChangedEventArgs instance)
        {
            // A null argument maps to null here, just as it does in ToBridge.
            return instance == null ? null : instance.PlayerStateChangedEventArgsInstance; 
        }
        
        [BridgeConversion(typeof(Sdk.Media.PlayerStateChangedEventArgs), typeof(Sdk.Media.Bridge.PlayerStateChangedEventArgs), true)]
        internal static Sdk.Media.Bridge.PlayerStateChangedEventArgs ToBridge(this Sdk.Media.PlayerStateChangedEventArgs instance)
        {
            return instance == null ? null : new Sdk.Media.Bridge.PlayerStateChangedEventArgs(instance); 
        }
    }
}
