using System;

using MediaAudio = Lantedor.Media.Audio;

namespace Lantedor.Sdk.Media.Extension.Audio
{
    /// <summary>
    /// Capabilities of an audio recorder extension.
    /// </summary>
    [Flags]
    public enum AudioRecorderExtensionCapabilities
    {
        /// <summary>
        /// No capability.
        /// </summary>
        [EnumerationConverter(MediaAudio.AudioRecorderExtensionCapabilities.None)]
        None = 0,

        /// <summary>
        /// All capabilities.
        /// </summary>
        [EnumerationConverter(MediaAudio.AudioRecorderExtensionCapabilities.All)]
        All = 16777215,
    }
}
