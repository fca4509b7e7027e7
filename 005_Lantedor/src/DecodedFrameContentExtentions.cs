/*
 * Converts decoded frame content between the bridge wrapper and the internal media type. Null maps
 * to null; otherwise each method unwraps or wraps the single held instance.
 */
using DecodedFrameContentInternal = Lantedor.Sdk.Media.DecodedFrameContent;
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
    internal static class DecodedFrameContentExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(DecodedFrameContent), typeof(DecodedFrameContentInternal), false)]
        internal static DecodedFrameContentInternal ToInternal(this DecodedFrameContent instance)
        {
            if (instance == null)
            {
                return null;
            }
            return instance.DecodedFrameContentInstance;
        }

        [BridgeConversion(typeof(DecodedFrameContentInternal), typeof(DecodedFrameContent), true)]
        internal static DecodedFrameContent ToBridge(this DecodedFrameContentInternal instance)
        {
            if (instance == null)
            {
                return null;
            }
            // A new wrapper per call means bridge objects for the same frame content are not
            // reference-equal.
            return new DecodedFrameContent(instance);
        }

        #endregion
    }
}
