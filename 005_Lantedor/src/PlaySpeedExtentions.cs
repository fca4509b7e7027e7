/*
 * Maps play speed values between the bridge and internal media types in both directions with a
 * plain cast, so no object is allocated and no null check is made.
 */
namespace Lantedor
{
    static class PlaySpeedExtentions
    {
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.PlaySpeed), typeof(Lantedor.Sdk.Media.PlaySpeed), false)]
        internal static Lantedor.Sdk.Media.PlaySpeed ToInternal(this Lantedor.Sdk.Media.Bridge.PlaySpeed instance)
        {
            return (Lantedor.Sdk.Media.PlaySpeed)instance;
        }
        
        /// <summary>
        /// This is the same cast in reverse, and its attribute flag is true where the inward
        /// conversion has false.
        /// </summary>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.PlaySpeed), typeof(Lantedor.Sdk.Media.Bridge.PlaySpeed), true)]
        internal static Lantedor.Sdk.Media.Bridge.PlaySpeed ToBridge(this Lantedor.Sdk.Media.PlaySpeed instance)
        {
            return (Lantedor.Sdk.Media.Bridge.PlaySpeed)instance;
        }
    }
}
