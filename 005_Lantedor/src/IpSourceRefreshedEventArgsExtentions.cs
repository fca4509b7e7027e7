/*
 * Wraps and unwraps the IP-source-refreshed event arguments, and tags each direction with
 * BridgeConversion so GeneralSdkBridgeConverter can use it generically.
 */
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
    internal static class IpSourceRefreshedEventArgsExtentions
    {
        /// <summary>
        /// Returns the inner SDK object from the wrapper, or null for a null wrapper.
        /// </summary>
        [BridgeConversion(typeof(IpSourceRefreshedEventArgs), typeof(Lantedor.Sdk.Media.IpSourceRefreshedEventArgs))]
        internal static Lantedor.Sdk.Media.IpSourceRefreshedEventArgs ToInternal(this Lantedor.Sdk.Media.Bridge.IpSourceRefreshedEventArgs instance)
        {
            if(instance == null)
            {
                return null;
            }
            return instance.IpSourceRefreshedEventArgsInstance;
        }
        /// <summary>
        /// Creates a new wrapper each time; the true flag in its attribute marks the wrapping
        /// direction.
        /// </summary>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.IpSourceRefreshedEventArgs), typeof(IpSourceRefreshedEventArgs), true)]
        internal static Lantedor.Sdk.Media.Bridge.IpSourceRefreshedEventArgs ToBridge(this Lantedor.Sdk.Media.IpSourceRefreshedEventArgs instance)
        {
            if(instance == null)
            {
                return null;
            }
            return new IpSourceRefreshedEventArgs(instance);
        }   
     }
}
