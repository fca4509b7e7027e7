using AudioPlayerExtensionCapabilities = Lantedor.Sdk.Media.Extension.Audio.AudioPlayerExtensionCapabilities;
using AudioPlayerExtensionCapabilities_Bridge = Lantedor.Sdk.Media.Extension.Bridge.Audio.AudioPlayerExtensionCapabilities;

namespace Lantedor
{
    /// <summary>
    /// Conversion relies on both capability enums sharing the same underlying numbers.
    /// </summary>
    internal static class AudioPlayerExtensionCapabilitiesExtentions
    {
        /// <summary>
        /// Turns the current bridge object to the SDK internal object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(AudioPlayerExtensionCapabilities_Bridge), typeof(AudioPlayerExtensionCapabilities), false)]
        internal static AudioPlayerExtensionCapabilities ToInternal(this AudioPlayerExtensionCapabilities_Bridge instance)
        {
            // The cast never fails; an unknown flag combination is carried across as its raw
            // integer.
            return (AudioPlayerExtensionCapabilities) (int) instance;
        }

        /// <summary>
        /// Turns the current SDK internal object to a bridge object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(AudioPlayerExtensionCapabilities), typeof(AudioPlayerExtensionCapabilities_Bridge), true)]
        internal static AudioPlayerExtensionCapabilities_Bridge ToBridge(this AudioPlayerExtensionCapabilities instance)
        {
            return (AudioPlayerExtensionCapabilities_Bridge)(int)instance;
        }
    }
}
