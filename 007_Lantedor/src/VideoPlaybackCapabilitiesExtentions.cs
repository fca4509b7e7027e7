/*
 * Converts video playback capability flags between the bridge and internal enums by casting the
 * integer value in each direction. BridgeConversion on each method names the source and target
 * type, with false for ToInternal and true for ToBridge.
 */
namespace Lantedor
{
    using Lantedor.Sdk.Media.Extension.Video;
    using Lantedor.Sdk.Media.Extension.Bridge.Video;

    /// <summary>
    /// Helper class to hold the implementation of the convertion to / from bridge
    /// </summary>
    internal static class VideoPlaybackCapabilitiesExtentions
    {
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Extension.Bridge.Video.VideoPlaybackCapabilities), typeof(Lantedor.Sdk.Media.Extension.Video.VideoPlaybackCapabilities), false)]
        internal static Lantedor.Sdk.Media.Extension.Video.VideoPlaybackCapabilities ToInternal(this Lantedor.Sdk.Media.Extension.Bridge.Video.VideoPlaybackCapabilities instance)
        {
            // Bits are copied by number: Pause | Seek = 32 + 512 = 544 becomes internal 544, and
            // All stays 2147483647.
            return (Lantedor.Sdk.Media.Extension.Video.VideoPlaybackCapabilities)instance;
        }

        [BridgeConversion(typeof(Lantedor.Sdk.Media.Extension.Video.VideoPlaybackCapabilities), typeof(Lantedor.Sdk.Media.Extension.Bridge.Video.VideoPlaybackCapabilities), true)]
        internal static Lantedor.Sdk.Media.Extension.Bridge.Video.VideoPlaybackCapabilities ToBridge(this Lantedor.Sdk.Media.Extension.Video.VideoPlaybackCapabilities instance)
        {
            // Internal values with no bridge member pass through as their raw integer.
            return (Lantedor.Sdk.Media.Extension.Bridge.Video.VideoPlaybackCapabilities)instance;
        }
    }
}
