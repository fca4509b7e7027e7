/*
 * Converts the video encoding type between bridge and internal types by explicit cast in both
 * directions, without wrapping or null checks.
 */
using Lantedor.Sdk.Media.Bridge.Video;
using EncodingTypeInternal = Lantedor.Sdk.Media.Video.EncodingType;

namespace Lantedor
{
    internal static class EncodingTypeExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(EncodingType), typeof(EncodingTypeInternal), false)]
        internal static EncodingTypeInternal ToInternal(this EncodingType instance)
        {
            return (EncodingTypeInternal)instance;
        }

        /// <summary>
        /// Attribute flag true marks this as the internal-to-bridge direction.
        /// </summary>
        [BridgeConversion(typeof(EncodingTypeInternal), typeof(EncodingType), true)]
        internal static EncodingType ToBridge(this EncodingTypeInternal instance)
        {
            return (EncodingType)instance;
        }

        #endregion
    }
}
