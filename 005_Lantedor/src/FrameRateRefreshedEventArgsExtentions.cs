/*
 * Converts between the SDK's frame-rate-refreshed event arguments and their bridge wrapper in both
 * directions. The BridgeConversion attributes let GeneralSdkBridgeConverter find both methods by
 * reflection.
 */
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
    internal static class FrameRateRefreshedEventArgsExtentions
    {
        /// <summary>
        /// Unwraps by handing back the internal object the wrapper holds; a null wrapper yields
        /// null.
        /// </summary>
        [BridgeConversion(typeof(FrameRateRefreshedEventArgs), typeof(Lantedor.Sdk.Media.FrameRateRefreshedEventArgs))]
        internal static Lantedor.Sdk.Media.FrameRateRefreshedEventArgs ToInternal(this Lantedor.Sdk.Media.Bridge.FrameRateRefreshedEventArgs instance)
        {
            if(instance == null)
            {
                return null;
            }
            return instance.FrameRateRefreshedEventArgsInstance;
        }
        /// <summary>
        /// Builds a fresh wrapper on every call, so two calls on one event give two distinct bridge
        /// objects.
        /// </summary>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.FrameRateRefreshedEventArgs), typeof(FrameRateRefreshedEventArgs), true)]
        internal static Lantedor.Sdk.Media.Bridge.FrameRateRefreshedEventArgs ToBridge(this Lantedor.Sdk.Media.FrameRateRefreshedEventArgs instance)
        {
            if(instance == null)
            {
                return null;
            }
            return new FrameRateRefreshedEventArgs(instance);
        }   
     }
}
