/*
 * Converts conversion-finished export event arguments between the bridge wrapper and the internal
 * export type. ToInternal unwraps the held instance, and ToBridge wraps it in a new bridge object.
 */
using Lantedor.Sdk.Media.Bridge.Export;
using ConversionFinishedEventArgsInternal = Lantedor.Sdk.Media.Export.ConversionFinishedEventArgs;

namespace Lantedor
{
    internal static class ConversionFinishedEventArgsExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(ConversionFinishedEventArgs), typeof(ConversionFinishedEventArgsInternal), false)]
        internal static ConversionFinishedEventArgsInternal ToInternal(this ConversionFinishedEventArgs instance)
        {
            if (instance == null)
            {
                return null;
            }
            return instance.ConversionFinishedEventArgsInstance;
        }

        [BridgeConversion(typeof(ConversionFinishedEventArgsInternal), typeof(ConversionFinishedEventArgs), true)]
        internal static ConversionFinishedEventArgs ToBridge(this ConversionFinishedEventArgsInternal instance)
        {
            if (instance == null)
            {
                return null;
            }
            return new ConversionFinishedEventArgs(instance);
        }

        #endregion

    }
}
