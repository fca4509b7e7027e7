/*
 * Casts player state values between the bridge and internal types in both directions, with no null
 * handling and no allocation.
 */
namespace Lantedor
{
    static class PlayerStateExtentions
    {
        [BridgeConversion(typeof(Sdk.Media.Bridge.PlayerState), typeof(Sdk.Media.PlayerState), false)]
        internal static Sdk.Media.PlayerState ToInternal(this Sdk.Media.Bridge.PlayerState instance)
        {
            return (Sdk.Media.PlayerState)instance;
        }
        
        /// <summary>
        /// This reverses ToInternal, and the attribute flag is true for this outward direction.
        /// </summary>
        [BridgeConversion(typeof(Sdk.Media.PlayerState), typeof(Sdk.Media.Bridge.PlayerState), true)]
        internal static Sdk.Media.Bridge.PlayerState ToBridge(this Sdk.Media.PlayerState instance)
        {
            return (Sdk.Media.Bridge.PlayerState)instance;
        }
    }
}
