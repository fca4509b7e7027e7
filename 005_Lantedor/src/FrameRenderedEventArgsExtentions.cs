/*
 * Converts frame-rendered event arguments between the SDK type and the bridge wrapper that holds
 * it, with one method per direction and null input returning null in each.
 */
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
    internal static class FrameRenderedEventArgsExtentions
    {
        /// <summary>
        /// The inner object comes straight from the wrapper's FrameRenderedEventArgsInstance
        /// property.
        /// </summary>
        [BridgeConversion(typeof(FrameRenderedEventArgs), typeof(Lantedor.Sdk.Media.FrameRenderedEventArgs))]
        internal static Lantedor.Sdk.Media.FrameRenderedEventArgs ToInternal(this Lantedor.Sdk.Media.Bridge.FrameRenderedEventArgs instance)
        {
            if(instance == null)
            {
                return null;
            }
            return instance.FrameRenderedEventArgsInstance;
        }
        /// <summary>
        /// Wraps by constructing a new bridge object; this is the direction whose attribute carries
        /// the true flag.
        /// </summary>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.FrameRenderedEventArgs), typeof(FrameRenderedEventArgs), true)]
        internal static Lantedor.Sdk.Media.Bridge.FrameRenderedEventArgs ToBridge(this Lantedor.Sdk.Media.FrameRenderedEventArgs instance)
        {
            if(instance == null)
            {
                return null;
            }
            return new FrameRenderedEventArgs(instance);
        }   
     }
}
