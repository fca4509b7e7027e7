using AudioRecorderExtensionCapabilities = Lantedor.Sdk.Media.Extension.Audio.AudioRecorderExtensionCapabilities;
using AudioRecorderExtensionCapabilities_Bridge = Lantedor.Sdk.Media.Extension.Bridge.Audio.AudioRecorderExtensionCapabilities;

namespace Lantedor
{
    /// <summary>
    /// Both directions cast through int, so the bridge and internal enums must stay numerically
    /// aligned member for member.
    /// </summary>
    internal static class AudioRecorderExtensionCapabilitiesExtentions
    {
        /// <summary>
        /// Turns the current bridge object to the SDK internal object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(AudioRecorderExtensionCapabilities_Bridge), typeof(AudioRecorderExtensionCapabilities), false)]
        internal static AudioRecorderExtensionCapabilities ToInternal(this AudioRecorderExtensionCapabilities_Bridge instance)
        {
            // No validation happens here; any integer value crosses over as is.
            return (AudioRecorderExtensionCapabilities) (int) instance;
        }

        /// <summary>
        /// Turns the current SDK internal object to a bridge object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(AudioRecorderExtensionCapabilities), typeof(AudioRecorderExtensionCapabilities_Bridge), true)]
        internal static AudioRecorderExtensionCapabilities_Bridge ToBridge(this AudioRecorderExtensionCapabilities instance)
        {
            return (AudioRecorderExtensionCapabilities_Bridge)(int)instance;
        }
    }
}
