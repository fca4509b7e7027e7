using System;

using MediaAudio = Lantedor.Media.Audio;

namespace Lantedor.Sdk.Media.Extension.Audio
{
    /// <summary>
    /// Capabilities of an audio player extension.
    /// </summary>
    [Flags]
    public enum AudioPlayerExtensionCapabilities
    {
        /// <summary>
        /// No capability.
        /// </summary>
        [EnumerationConverter(MediaAudio.AudioPlayerExtensionCapabilities.None)]
        None = 0,

        /// <summary>
        /// All capabilities.
        /// </summary>
        [EnumerationConverter(MediaAudio.AudioPlayerExtensionCapabilities.All)]
        All = 16777215,
    }
}
