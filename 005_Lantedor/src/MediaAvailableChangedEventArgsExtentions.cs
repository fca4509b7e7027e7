/*
 * Converts the video media-available-changed event arguments to and from their bridge wrapper,
 * returning null for null input in both directions.
 */
using Lantedor.Sdk.Media.Bridge.Video;

namespace Lantedor
{
    internal static class MediaAvailableChangedEventArgsExtentions
    {
        /// <summary>
        /// Unwrapping reads MediaAvailableChangedEventArgsInstance from the wrapper rather than
        /// building anything new.
        /// </summary>
        [BridgeConversion(typeof(MediaAvailableChangedEventArgs), typeof(Lantedor.Sdk.Media.Video.MediaAvailableChangedEventArgs))]
        internal static Lantedor.Sdk.Media.Video.MediaAvailableChangedEventArgs ToInternal(this Lantedor.Sdk.Media.Bridge.Video.MediaAvailableChangedEventArgs instance)
        {
            if(instance == null)
            {
                return null;
            }
            return instance.MediaAvailableChangedEventArgsInstance;
        }
        /// <summary>
        /// Wrapping constructs a fresh bridge object around the SDK event on every call, so
        /// repeated conversions of one event give distinct wrappers.
        /// </summary>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Video.MediaAvailableChangedEventArgs), typeof(MediaAvailableChangedEventArgs), true)]
        internal static Lantedor.Sdk.Media.Bridge.Video.MediaAvailableChangedEventArgs ToBridge(this Lantedor.Sdk.Media.Video.MediaAvailableChangedEventArgs instance)
        {
            if(instance == null)
            {
                return null;
            }
            return new MediaAvailableChangedEventArgs(instance);
        }   
     }
}
