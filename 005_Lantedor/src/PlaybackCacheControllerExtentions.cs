/*
 * Moves playback cache controllers across the bridge boundary in both directions. A bridge object
 * is unwrapped to reach the internal controller it holds, and an internal controller is wrapped in
 * a new bridge object.
 */
namespace Lantedor
{
    static class PlaybackCacheControllerExtentions
    {
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.PlaybackCacheController), typeof(Lantedor.Sdk.Media.PlaybackCacheController), false)]
        internal static Sdk.Media.PlaybackCacheController ToInternal(this Lantedor.Sdk.Media.Bridge.PlaybackCacheController instance)
        {
            // A null bridge reference yields null rather than being dereferenced.
            return instance == null ? null : instance.PlaybackCacheControllerInstance; 
        }
        
        [BridgeConversion(typeof(Lantedor.Sdk.Media.PlaybackCacheController), typeof(Lantedor.Sdk.Media.Bridge.PlaybackCacheController), true)]
        internal static Lantedor.Sdk.Media.Bridge.PlaybackCacheController ToBridge(this Sdk.Media.PlaybackCacheController instance)
        {
            return instance == null ? null : new Lantedor.Sdk.Media.Bridge.PlaybackCacheController(instance); 
        }
    }
}
