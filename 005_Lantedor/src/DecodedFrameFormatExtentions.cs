/*
 * Converts the decoded frame format between bridge and internal types by explicit cast each way.
 * There is no null check, since no wrapper object is involved.
 */
using DecodedFrameFormatInternal = Lantedor.Sdk.Media.DecodedFrameFormat;
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
    internal static class DecodedFrameFormatExtentions
    {
        #region Conversion

        /// <summary>
        /// Direction flag false marks this as the bridge-to-internal converter.
        /// </summary>
        [BridgeConversion(typeof(DecodedFrameFormat), typeof(DecodedFrameFormatInternal), false)]
        internal static DecodedFrameFormatInternal ToInternal(this DecodedFrameFormat instance)
        {
            return (DecodedFrameFormatInternal)instance;
        }

        [BridgeConversion(typeof(DecodedFrameFormatInternal), typeof(DecodedFrameFormat), true)]
        internal static DecodedFrameFormat ToBridge(this DecodedFrameFormatInternal instance)
        {
            return (DecodedFrameFormat)instance;
        }

        #endregion
    }
}
