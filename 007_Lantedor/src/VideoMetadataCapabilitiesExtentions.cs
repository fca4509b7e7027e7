/*
 * Converts video metadata capability flags between the bridge and internal enums by an
 * integer-preserving cast in each direction. Each method's BridgeConversion attribute names the
 * source and target type, with false for ToInternal and true for ToBridge.
 */
namespace Lantedor
{
    using Lantedor.Sdk.Media.Extension.Video;
    using Lantedor.Sdk.Media.Extension.Bridge.Video;

    /// <summary>
    /// Helper class to hold the implementation of the convertion to / from bridge
    /// </summary>
    internal static class VideoMetadataCapabilitiesExtentions
    {
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Extension.Bridge.Video.VideoMetadataCapabilities), typeof(Lantedor.Sdk.Media.Extension.Video.VideoMetadataCapabilities), false)]
        internal static Lantedor.Sdk.Media.Extension.Video.VideoMetadataCapabilities ToInternal(this Lantedor.Sdk.Media.Extension.Bridge.Video.VideoMetadataCapabilities instance)
        {
            // Bits are copied by number: CurrentIpSource | BitRate = 1 + 64 = 65 becomes internal
            // value 65.
            return (Lantedor.Sdk.Media.Extension.Video.VideoMetadataCapabilities)instance;
        }

        [BridgeConversion(typeof(Lantedor.Sdk.Media.Extension.Video.VideoMetadataCapabilities), typeof(Lantedor.Sdk.Media.Extension.Bridge.Video.VideoMetadataCapabilities), true)]
        internal static Lantedor.Sdk.Media.Extension.Bridge.Video.VideoMetadataCapabilities ToBridge(this Lantedor.Sdk.Media.Extension.Video.VideoMetadataCapabilities instance)
        {
            // Internal values with no bridge member survive as their raw number.
            return (Lantedor.Sdk.Media.Extension.Bridge.Video.VideoMetadataCapabilities)instance;
        }
    }
}
