using Lantedor.Sdk.Media;
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
    /// <summary>
    /// Contains extension methods to help convert between internal and bridge .NET objects
    /// </summary>
    internal static class MediaPlayerSynchronizerExtentions
    {
        /// <summary>
        /// Converts a <see cref="MediaPlayerSynchronizer"/> to <see cref="MediaPlayerSynchronizer"/>.
        /// </summary>
        /// <param name="instance">The external instance that must be converted.</param>
        /// <returns>The internal instance that was converted.</returns>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.MediaPlayerSynchronizer), typeof(Lantedor.Sdk.Media.MediaPlayerSynchronizer))]
        internal static Lantedor.Sdk.Media.MediaPlayerSynchronizer ToInternal(this Lantedor.Sdk.Media.Bridge.MediaPlayerSynchronizer instance)
        {
            // A null wrapper maps to null rather than throwing, so optional arguments pass through
            // unchanged.
            if(instance == null)
            {
                return null;
            }

            // Returns the wrapped object itself, not a copy, so changes through either side are
            // seen by the other.
            return instance.MediaPlayerSynchronizerInstance;
        }

        /// <summary>
        /// Converts a <see cref="MediaPlayerSynchronizer"/> to <see cref="MediaPlayerSynchronizer"/>.
        /// </summary>
        /// <param name="instance">The internal instance that must be converted.</param>
        /// <returns>The external instance that was converted.</returns>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.MediaPlayerSynchronizer), typeof(Lantedor.Sdk.Media.Bridge.MediaPlayerSynchronizer), true)]
        internal static Lantedor.Sdk.Media.Bridge.MediaPlayerSynchronizer ToBridge(this Lantedor.Sdk.Media.MediaPlayerSynchronizer instance)
        {
            // Null stays null, matching the reverse conversion.
            if(instance == null)
            {
                return null;
            }

            // Builds a new wrapper on every call, so converting the same internal object twice
            // gives two distinct wrappers; compare the internal objects, not the wrappers, for
            // identity.
            return new Lantedor.Sdk.Media.Bridge.MediaPlayerSynchronizer(instance);
        }
    }
}
