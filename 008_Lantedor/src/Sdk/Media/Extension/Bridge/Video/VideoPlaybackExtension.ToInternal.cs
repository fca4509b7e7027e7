/*
 * Gives the video playback wrapper the property that holds the wrapped bridge extension, and a
 * ToInternal that hands back the wrapper itself. IVideoPlaybackExtensionExtentions.ToBridge reads
 * that property back, and its ToInternal builds a new wrapper around a bridge object.
 */
using Lantedor.Sdk.Bridge;
using Lantedor.Sdk.Media.Extension.Bridge;
using Lantedor.Sdk.Media.Extension.Bridge.Contract;
using Lantedor.Sdk.Media.Extension.Implementation;
using Lantedor.Sdk.BridgeGenerator.Attributes;

namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
    /// <summary>
    /// Video playback extension.
    /// </summary>
    internal partial class VideoPlaybackExtension : IToInternalable<Media.Extension.Video.IVideoPlaybackExtension>
    {
        #region Members

        /// <summary>
        /// Gets IVideoPlaybackExtension.
        /// </summary>
        protected internal IVideoPlaybackExtension IVideoPlaybackExtensionInstance { get; protected set; }

        #endregion Members

        #region Methods

        /// <summary>
        /// Gets the ToInternal().
        /// </summary>
        /// <returns>Equivalent instance.</returns>
        public Media.Extension.Video.IVideoPlaybackExtension ToInternal()
        {
            // Returns this same object with no new wrapper, because the class already implements
            // Media.Extension.Video.IVideoPlaybackExtension.
            return this;
        }

        #endregion Methods
    }
}
