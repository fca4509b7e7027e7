/*
 * Converts live video feed capability flags between the bridge and internal enums by casting the
 * integer value in each direction. BridgeConversion tags each method with its source and target
 * type, false for ToInternal and true for ToBridge.
 */
namespace Lantedor
{
    using Lantedor.Sdk.Media.Extension.Video;
    using Lantedor.Sdk.Media.Extension.Bridge.Video;

    /// <summary>
    /// Helper class to hold the implementation of the convertion to / from bridge
    /// </summary>
    internal static class VideoFeedCapabilitiesExtentions
    {
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Extension.Bridge.Video.VideoFeedCapabilities), typeof(Lantedor.Sdk.Media.Extension.Video.VideoFeedCapabilities), false)]
        internal static Lantedor.Sdk.Media.Extension.Video.VideoFeedCapabilities ToInternal(this Lantedor.Sdk.Media.Extension.Bridge.Video.VideoFeedCapabilities instance)
        {
            // Value is kept, not names: FrameRender | VideoStop = 5 becomes internal 5, whatever
            // the internal enum calls those bits.
            return (Lantedor.Sdk.Media.Extension.Video.VideoFeedCapabilities)instance;
        }

        [BridgeConversion(typeof(Lantedor.Sdk.Media.Extension.Video.VideoFeedCapabilities), typeof(Lantedor.Sdk.Media.Extension.Bridge.Video.VideoFeedCapabilities), true)]
        internal static Lantedor.Sdk.Media.Extension.Bridge.Video.VideoFeedCapabilities ToBridge(this Lantedor.Sdk.Media.Extension.Video.VideoFeedCapabilities instance)
        {
            // Any internal bits, named on the bridge side or not, pass through unchanged.
            return (Lantedor.Sdk.Media.Extension.Bridge.Video.VideoFeedCapabilities)instance;
        }
    }
}
