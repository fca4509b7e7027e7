using ActiveXCapabilities = Lantedor.Sdk.Media.Extension.Video.ActiveXCapabilities;
using ActiveXCapabilities_Bridge = Lantedor.Sdk.Media.Extension.Bridge.Video.ActiveXCapabilities;

namespace Lantedor
{
    /// <summary>
    /// Both directions cast through int, so the two enums must keep matching numeric values for
    /// each member.
    /// </summary>
    internal static class ActiveXCapabilitiesExtentions
    {
        /// <summary>
        /// Turns the current bridge object to the SDK internal object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(ActiveXCapabilities_Bridge), typeof(ActiveXCapabilities), false)]
        internal static ActiveXCapabilities ToInternal(this ActiveXCapabilities_Bridge instance)
        {
            // Values with no named member on the target enum pass through unchanged instead of
            // failing.
            return (ActiveXCapabilities)(int)instance;
        }

        /// <summary>
        /// Turns the current SDK internal object to a bridge object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(ActiveXCapabilities), typeof(ActiveXCapabilities_Bridge), true)]
        internal static ActiveXCapabilities_Bridge ToBridge(this ActiveXCapabilities instance)
        {
            return (ActiveXCapabilities_Bridge)(int)instance;
        }
    }
}
