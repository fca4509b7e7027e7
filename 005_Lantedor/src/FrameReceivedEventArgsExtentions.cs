/*
 * Pairs the video frame-received event arguments with their bridge wrapper: ToInternal unwraps,
 * ToBridge wraps, and both pass null through.
 */
using Lantedor.Sdk.Media.Bridge.Video;

namespace Lantedor
{
    internal static class FrameReceivedEventArgsExtentions
    {
        /// <summary>
        /// The attribute lets GeneralSdkBridgeConverter find this method by reflection; it returns
        /// the instance the wrapper holds rather than building one.
        /// </summary>
        [BridgeConversion(typeof(FrameReceivedEventArgs), typeof(Lantedor.Sdk.Media.Video.FrameReceivedEventArgs))]
        internal static Lantedor.Sdk.Media.Video.FrameReceivedEventArgs ToInternal(this Lantedor.Sdk.Media.Bridge.Video.FrameReceivedEventArgs instance)
        {
            if(instance == null)
            {
                return null;
            }
            return instance.FrameReceivedEventArgsInstance;
        }
        /// <summary>
        /// Each call allocates a new wrapper around the same event object, so reference equality
        /// between wrappers cannot be relied on.
        /// </summary>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Video.FrameReceivedEventArgs), typeof(FrameReceivedEventArgs), true)]
        internal static Lantedor.Sdk.Media.Bridge.Video.FrameReceivedEventArgs ToBridge(this Lantedor.Sdk.Media.Video.FrameReceivedEventArgs instance)
        {
            if(instance == null)
            {
                return null;
            }
            return new FrameReceivedEventArgs(instance);
        }   
     }
}
