/*
 * Maps video playback state values between the bridge and internal types with plain casts in both
 * directions, so there is no null check and no wrapper object.
 */
namespace Lantedor
{
    static class PlaybackStateExtentions
    {
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.Video.PlaybackState), typeof(Lantedor.Sdk.Media.Video.PlaybackState), false)]
        internal static Lantedor.Sdk.Media.Video.PlaybackState ToInternal(this Sdk.Media.Bridge.Video.PlaybackState instance)
        {
            return (Lantedor.Sdk.Media.Video.PlaybackState)instance;
        }
        
        /// <summary>
        /// This is the outward direction, flagged true in the attribute.
        /// </summary>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Video.PlaybackState), typeof(Lantedor.Sdk.Media.Bridge.Video.PlaybackState), true)]
        internal static Lantedor.Sdk.Media.Bridge.Video.PlaybackState ToBridge(this Lantedor.Sdk.Media.Video.PlaybackState instance)
        {
            return (Lantedor.Sdk.Media.Bridge.Video.PlaybackState)instance;
        }
    }
}
