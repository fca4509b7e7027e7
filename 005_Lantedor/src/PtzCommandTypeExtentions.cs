using PtzCommandTypeInternal = Lantedor.Sdk.PtzCommandType;
using Lantedor.Sdk.Bridge;

namespace Lantedor
{
    /// <summary>
    /// PTZ command enums convert by numeric cast, so both sides must keep matching numbers.
    /// </summary>
    internal static class PtzCommandTypeExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(PtzCommandType), typeof(PtzCommandTypeInternal), false)]
        internal static PtzCommandTypeInternal ToInternal(this PtzCommandType instance)
        {
            return (PtzCommandTypeInternal)instance;
        }

        [BridgeConversion(typeof(PtzCommandTypeInternal), typeof(PtzCommandType), true)]
        internal static PtzCommandType ToBridge(this PtzCommandTypeInternal instance)
        {
            return (PtzCommandType)instance;
        }

        #endregion
    }
}
