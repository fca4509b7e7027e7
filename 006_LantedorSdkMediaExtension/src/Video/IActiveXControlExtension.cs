using System.Windows.Controls;

using Lantedor.Sdk.Media.Video;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Defines methods and properties for active X rendering.
    /// </summary>
    public interface IActiveXControlExtension : IMediaExtension
    {
        /// <summary>
        /// Gets the capabilities of the extension
        /// </summary>
        ActiveXCapabilities Capabilities { get; }


        /// <summary>
        /// Initializes the extension.
        /// </summary>
        /// <param name="liveUrl">Live feed URL.</param>
        /// <param name="engine">A reference to the computer's <see cref="Engine"/> object.</param>
        /// <param name="videoContainer">A canvas to be used by the extension in case the extension implementation requires a Canvas.</param>
        /// <returns>A boolean indicating if the extension has been successfully initialized.</returns>
        bool Initialize(string liveUrl, IEngine engine, Canvas videoContainer);

        /// <summary>
        /// Removes the extension from the cached extension list and terminates it.
        /// </summary>
        void Clean();
    }
}
