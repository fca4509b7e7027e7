/*
 * Converts PTZ extension capability flags between the bridge and internal enums by casting the
 * underlying integer in each direction. BridgeConversion on each method names the source and
 * target type, with false for ToInternal and true for ToBridge.
 */
namespace Lantedor
{
    using Lantedor.Sdk.Media.Extension.Video;
    using Lantedor.Sdk.Media.Extension.Bridge.Video;

    /// <summary>
    /// Helper class to hold the implementation of the convertion to / from bridge
    /// </summary>
    internal static class PtzExtensionCapabilitiesExtentions
    {
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Extension.Bridge.Video.PtzExtensionCapabilities), typeof(Lantedor.Sdk.Media.Extension.Video.PtzExtensionCapabilities), false)]
        internal static Lantedor.Sdk.Media.Extension.Video.PtzExtensionCapabilities ToInternal(this Lantedor.Sdk.Media.Extension.Bridge.Video.PtzExtensionCapabilities instance)
        {
            // Bits map by number, so bridge All = 16777215 arrives as that same integer, even
            // where no internal member has that value.
            return (Lantedor.Sdk.Media.Extension.Video.PtzExtensionCapabilities)instance;
        }

        [BridgeConversion(typeof(Lantedor.Sdk.Media.Extension.Video.PtzExtensionCapabilities), typeof(Lantedor.Sdk.Media.Extension.Bridge.Video.PtzExtensionCapabilities), true)]
        internal static Lantedor.Sdk.Media.Extension.Bridge.Video.PtzExtensionCapabilities ToBridge(this Lantedor.Sdk.Media.Extension.Video.PtzExtensionCapabilities instance)
        {
            // An internal value that matches no bridge member is passed through as its raw number
            // rather than rejected.
            return (Lantedor.Sdk.Media.Extension.Bridge.Video.PtzExtensionCapabilities)instance;
        }
    }
}
