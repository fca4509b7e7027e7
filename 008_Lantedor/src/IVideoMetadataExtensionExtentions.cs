/*
 * Converts between the bridge and internal video metadata extension interfaces: ToInternal wraps a
 * bridge object in a new VideoMetadataExtension, and ToBridge unwraps one.
 */
namespace Lantedor
{
    internal static class IVideoMetadataExtensionExtentions
    {
        internal static Lantedor.Sdk.Media.Extension.Video.IVideoMetadataExtension ToInternal(
            this Lantedor.Sdk.Media.Extension.Bridge.Video.IVideoMetadataExtension instance)
        {
            return new Lantedor.Sdk.Media.Extension.Bridge.Video.VideoMetadataExtension(instance);
        }

        internal static Lantedor.Sdk.Media.Extension.Bridge.Video.IVideoMetadataExtension ToBridge(
            this Lantedor.Sdk.Media.Extension.Video.IVideoMetadataExtension instance)
        {
            // Accepts only a VideoMetadataExtension; any other implementation of the internal
            // interface throws InvalidCastException here.
            return ((Lantedor.Sdk.Media.Extension.Bridge.Video.VideoMetadataExtension)instance).IVideoMetadataExtensionInstance;
        }
    }
}
