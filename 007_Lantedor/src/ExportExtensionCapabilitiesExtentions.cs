using ExportExtensionCapabilities = Lantedor.Sdk.Media.Extension.Export.ExportExtensionCapabilities;
using ExportExtensionCapabilities_Bridge = Lantedor.Sdk.Media.Extension.Bridge.Export.ExportExtensionCapabilities;

namespace Lantedor
{
    /// <summary>
    /// The conversion depends on both export capability enums having identical numeric values.
    /// </summary>
    internal static class ExportExtensionCapabilitiesExtentions
    {
        /// <summary>
        /// Turns the current bridge object to the SDK internal object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(ExportExtensionCapabilities_Bridge), typeof(ExportExtensionCapabilities), false)]
        internal static ExportExtensionCapabilities ToInternal(this ExportExtensionCapabilities_Bridge instance)
        {
            // Unnamed values are not rejected; they cross over as their raw integer.
            return (ExportExtensionCapabilities) (int) instance;
        }

        /// <summary>
        /// Turns the current SDK internal object to a bridge object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(ExportExtensionCapabilities), typeof(ExportExtensionCapabilities_Bridge), true)]
        internal static ExportExtensionCapabilities_Bridge ToBridge(this ExportExtensionCapabilities instance)
        {
            return (ExportExtensionCapabilities_Bridge)(int)instance;
        }
    }
}
