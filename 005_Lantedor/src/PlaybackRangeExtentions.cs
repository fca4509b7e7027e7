/*
 * Translates playback ranges between bridge and internal forms. ToInternal returns the instance
 * the bridge object holds, ToBridge wraps the internal range, and a null input gives null either
 * way.
 */
namespace Lantedor
{
    static class PlaybackRangeExtentions
    {
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.PlaybackRange), typeof(Lantedor.Sdk.Media.PlaybackRange), false)]
        internal static Sdk.Media.PlaybackRange ToInternal(this Lantedor.Sdk.Media.Bridge.PlaybackRange instance)
        {
            return instance == null ? null : instance.PlaybackRangeInstance; 
        }
        
        [BridgeConversion(typeof(Lantedor.Sdk.Media.PlaybackRange), typeof(Lantedor.Sdk.Media.Bridge.PlaybackRange), true)]
        internal static Lantedor.Sdk.Media.Bridge.PlaybackRange ToBridge(this Sdk.Media.PlaybackRange instance)
        {
            // Each call allocates a new wrapper around the given range.
            return instance == null ? null : new Lantedor.Sdk.Media.Bridge.PlaybackRange(instance); 
        }
    }
}
