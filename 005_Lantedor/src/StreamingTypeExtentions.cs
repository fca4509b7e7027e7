using StreamingTypeInternal = Lantedor.Sdk.StreamingType;
using Lantedor.Sdk.Bridge;

namespace Lantedor
{
    /// <summary>
    /// Streaming type enums convert by numeric cast, so both sides must keep matching numbers.
    /// </summary>
    internal static class StreamingTypeExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(StreamingType), typeof(StreamingTypeInternal), false)]
        internal static StreamingTypeInternal ToInternal(this StreamingType instance)
        {
            return (StreamingTypeInternal)instance;
        }

        #endregion
    }
}
