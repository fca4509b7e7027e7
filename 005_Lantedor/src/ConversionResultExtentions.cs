/*
 * Converts the export conversion result between bridge and internal types by a direct explicit
 * cast each way, with no wrapping and no null check.
 */
using Lantedor.Sdk.Media.Bridge.Export;
using ConversionResultInternal = Lantedor.Sdk.Media.Export.ConversionResult;

namespace Lantedor
{
    internal static class ConversionResultExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(ConversionResult), typeof(ConversionResultInternal), false)]
        internal static ConversionResultInternal ToInternal(this ConversionResult instance)
        {
            return (ConversionResultInternal)instance;
        }

        [BridgeConversion(typeof(ConversionResultInternal), typeof(ConversionResult), true)]
        internal static ConversionResult ToBridge(this ConversionResultInternal instance)
        {
            return (ConversionResult)instance;
        }

        #endregion
    }
}
