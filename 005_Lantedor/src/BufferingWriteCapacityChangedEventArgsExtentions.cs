/*
 * Converts buffering write-capacity event arguments between the bridge wrapper and the internal
 * media type in both directions. It returns null for null, so callers can pass missing arguments
 * through without checks.
 */
using BufferingWriteCapacityChangedEventArgsInternal = Lantedor.Sdk.Media.BufferingWriteCapacityChangedEventArgs;
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
    internal static class BufferingWriteCapacityChangedEventArgsExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(BufferingWriteCapacityChangedEventArgs), typeof(BufferingWriteCapacityChangedEventArgsInternal), false)]
        internal static BufferingWriteCapacityChangedEventArgsInternal ToInternal(this BufferingWriteCapacityChangedEventArgs instance)
        {
            if (instance == null)
            {
                return null;
            }
            return instance.BufferingWriteCapacityChangedEventArgsInstance;
        }

        [BridgeConversion(typeof(BufferingWriteCapacityChangedEventArgsInternal), typeof(BufferingWriteCapacityChangedEventArgs), true)]
        internal static BufferingWriteCapacityChangedEventArgs ToBridge(this BufferingWriteCapacityChangedEventArgsInternal instance)
        {
            if (instance == null)
            {
                return null;
            }
            // Every call builds a new wrapper.
            return new BufferingWriteCapacityChangedEventArgs(instance);
        }

        #endregion
    }
}
