/*
 * Converts playback state change event args between the video bridge namespace and the internal
 * video namespace. Bridge args are unwrapped through the instance they hold, and internal args get
 * a new bridge wrapper on every call.
 */
namespace Lantedor
{
    static class PlaybackStateChangeEventArgsExtentions
    {
        [BridgeConversion(typeof(Sdk.Media.Bridge.Video.PlaybackStateChangeEventArgs), typeof(Sdk.Media.Video.PlaybackStateChangeEventArgs), false)]
        internal static Sdk.Media.Video.PlaybackStateChangeEventArgs ToInternal(this Sdk.Media.Bridge.Video.PlaybackStateChangeEventArgs instance)
        {
            // Null input returns null instead of reaching the held instance.
            return instance == null ? null : instance.PlaybackStateChangeEventArgsInstance; 
        }
        
        [BridgeConversion(typeof(Sdk.Media.Video.PlaybackStateChangeEventArgs), typeof(Sdk.Media.Bridge.Video.PlaybackStateChangeEventArgs), true)]
        internal static Sdk.Media.Bridge.Video.PlaybackStateChangeEventArgs ToBridge(this Sdk.Media.Video.PlaybackStateChangeEventArgs instance)
        {
            return instance == null ? null : new Sdk.Media.Bridge.Video.PlaybackStateChangeEventArgs(instance); 
        }
    }
}
