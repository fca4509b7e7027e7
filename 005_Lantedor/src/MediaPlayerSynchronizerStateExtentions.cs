using Lantedor.Sdk.Media;
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
    /// <summary>
    /// Contains extension methods to help convert between internal and bridge .NET objects
    /// </summary>
    internal static class MediaPlayerSynchronizerStateExtentions
    {
        /// <summary>
        /// Converts a <see cref="MediaPlayerSynchronizerState"/> to <see cref="MediaPlayerSynchronizerState"/>.
        /// </summary>
        /// <param name="instance">The external instance that must be converted.</param>
        /// <returns>The internal instance that was converted.</returns>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.MediaPlayerSynchronizerState), typeof(Lantedor.Sdk.Media.MediaPlayerSynchronizerState))]
        internal static Lantedor.Sdk.Media.MediaPlayerSynchronizerState ToInternal(this Lantedor.Sdk.Media.Bridge.MediaPlayerSynchronizerState instance)
        {
            // Enum cast by numeric value with no null check, since enums are value types. Both
            // enums must keep the same underlying numbers per member; a value with no matching
            // member passes through unchanged and is not rejected.
            return (Lantedor.Sdk.Media.MediaPlayerSynchronizerState)instance;
        }

        /// <summary>
        /// Converts a <see cref="MediaPlayerSynchronizerState"/> to <see cref="MediaPlayerSynchronizerState"/>.
        /// </summary>
        /// <param name="instance">The internal instance that must be converted.</param>
        /// <returns>The external instance that was converted.</returns>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.MediaPlayerSynchronizerState), typeof(Lantedor.Sdk.Media.Bridge.MediaPlayerSynchronizerState), true)]
        internal static Lantedor.Sdk.Media.Bridge.MediaPlayerSynchronizerState ToBridge(this Lantedor.Sdk.Media.MediaPlayerSynchronizerState instance)
        {
            // Same numeric cast in reverse; if the members' values diverge, states map to the
            // wrong meaning without any error.
            return (Lantedor.Sdk.Media.Bridge.MediaPlayerSynchronizerState)instance;
        }
    }
}
