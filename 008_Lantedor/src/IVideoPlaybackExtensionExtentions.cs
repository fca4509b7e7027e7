using Lantedor.Sdk.Bridge;
using Lantedor.Sdk.Media.Extension.Bridge.Video;

namespace Lantedor
{
    /// <summary>
    /// Video playback extension extentions.
    /// </summary>
    internal static class IVideoPlaybackExtensionExtentions
    {
        /// <summary>
        /// Gets the ToInternal().
        /// </summary>
        /// <param name="instance">The instance to convert.</param>
        /// <returns>Equivalent instance.</returns>
        internal static Sdk.Media.Extension.Video.IVideoPlaybackExtension ToInternal(this IVideoPlaybackExtension instance)
        {
            // Every call builds a fresh wrapper, so two calls on one bridge instance give two
            // distinct objects that differ by reference.
            return new VideoPlaybackExtension(instance);
        }

        /// <summary>
        /// Gets the ToBridge().
        /// </summary>
        /// <param name="instance">The instance to convert.</param>
        /// <returns>Equivalent instance.</returns>
        internal static IVideoPlaybackExtension ToBridge(this Sdk.Media.Extension.Video.IVideoPlaybackExtension instance)
        {
            // Only wrappers built by ToInternal can be unwrapped. Any other implementation throws
            // InvalidCastException, and null throws NullReferenceException.
            return ((VideoPlaybackExtension)instance).IVideoPlaybackExtensionInstance;
        }
    }
}
