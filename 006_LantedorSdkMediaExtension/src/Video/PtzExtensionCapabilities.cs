using System;

using MediaVideo = Lantedor.Media.Video;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Capabilities of a PTZ extension.
    /// </summary>
    [Flags]
    public enum PtzExtensionCapabilities
    {
        /// <summary>
        /// No capability.
        /// </summary>
        [EnumerationConverter(MediaVideo.PtzExtensionCapabilities.None)]
        None = 0,

        /// <summary>
        /// All capabilities.
        /// </summary>
        [EnumerationConverter(MediaVideo.PtzExtensionCapabilities.All)]
        All = 16777215,
    }
}
