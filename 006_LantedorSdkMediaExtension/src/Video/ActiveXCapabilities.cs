using System;

using MediaVideo = Lantedor.Media.Video;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Capabilities of an active X rendering extension.
    /// </summary>
    [Flags]
    public enum ActiveXCapabilities
    {
        /// <summary>
        /// No capability.
        /// </summary>
        [EnumerationConverter(MediaVideo.ActiveXCapabilities.None)]
        None = 0,

        /// <summary>
        /// The control supports overlays.
        /// </summary>
        [EnumerationConverter(MediaVideo.ActiveXCapabilities.SupportsOverlays)]
        SupportsOverlays = 1,

        /// <summary>
        /// The control requires a title bar.
        /// </summary>
        [EnumerationConverter(MediaVideo.ActiveXCapabilities.RequiresTitleBar)]
        RequiresTitleBar = 2,

        /// <summary>
        /// The control requires a timeline that is not drawn as an overlay.
        /// </summary>
        [EnumerationConverter(MediaVideo.ActiveXCapabilities.RequiresNonOverlayTimeline)]
        RequiresNonOverlayTimeline = 4,

        /// <summary>
        /// All capabilities.
        /// </summary>
        [EnumerationConverter(MediaVideo.ActiveXCapabilities.All)]
        All = 268435455,
    }
}
