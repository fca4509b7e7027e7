/*
 * Converts hosting capability flags between the bridge enum and the internal enum, in both
 * directions, by a plain enum cast. Each method carries a BridgeConversion attribute naming its
 * source and target type, with false on ToInternal and true on ToBridge.
 */
namespace Lantedor
{
    using Lantedor.Sdk.Media.Extension.Common;
    using Lantedor.Sdk.Media.Extension.Bridge.Common;

    /// <summary>
    /// Helper class to hold the implementation of the convertion to / from bridge
    /// </summary>
    internal static class HostingCapabilitiesExtentions
    {
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Extension.Bridge.Common.HostingCapabilities), typeof(Lantedor.Sdk.Media.Extension.Common.HostingCapabilities), false)]
        internal static Lantedor.Sdk.Media.Extension.Common.HostingCapabilities ToInternal(this Lantedor.Sdk.Media.Extension.Bridge.Common.HostingCapabilities instance)
        {
            // The cast keeps the numeric value, so bits map by number, not by name: bridge
            // Remotely = 2 arrives as internal value 2.
            return (Lantedor.Sdk.Media.Extension.Common.HostingCapabilities)instance;
        }

        [BridgeConversion(typeof(Lantedor.Sdk.Media.Extension.Common.HostingCapabilities), typeof(Lantedor.Sdk.Media.Extension.Bridge.Common.HostingCapabilities), true)]
        internal static Lantedor.Sdk.Media.Extension.Bridge.Common.HostingCapabilities ToBridge(this Lantedor.Sdk.Media.Extension.Common.HostingCapabilities instance)
        {
            return (Lantedor.Sdk.Media.Extension.Bridge.Common.HostingCapabilities)instance;
        }
    }
}
