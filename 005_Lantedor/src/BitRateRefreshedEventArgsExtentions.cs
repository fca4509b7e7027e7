/*
 * Converts bit-rate refresh event arguments between bridge and internal media types, unwrapping on
 * the way in and wrapping on the way out.
 */
using BitRateRefreshedEventArgsInternal = Lantedor.Sdk.Media.BitRateRefreshedEventArgs;
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
    internal static class BitRateRefreshedEventArgsExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(BitRateRefreshedEventArgs), typeof(BitRateRefreshedEventArgsInternal), false)]
        internal static BitRateRefreshedEventArgsInternal ToInternal(this BitRateRefreshedEventArgs instance)
        {
            // A null bridge object yields null instead of throwing when the held instance is read.
            if (instance == null)
            {
                return null;
            }
            return instance.BitRateRefreshedEventArgsInstance;
        }

        /// <summary>
        /// The third attribute argument marks the direction: true here for internal-to-bridge,
        /// false on ToInternal above.
        /// </summary>
        [BridgeConversion(typeof(BitRateRefreshedEventArgsInternal), typeof(BitRateRefreshedEventArgs), true)]
        internal static BitRateRefreshedEventArgs ToBridge(this BitRateRefreshedEventArgsInternal instance)
        {
            if (instance == null)
            {
                return null;
            }
            return new BitRateRefreshedEventArgs(instance);
        }

        #endregion
    }
}
