/*
 * Converts connection-error event arguments between the bridge wrapper and the internal media
 * type. Null maps to null in both directions.
 */
using ConnectionErrorArgsInternal = Lantedor.Sdk.Media.ConnectionErrorArgs;
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
    internal static class ConnectionErrorArgsExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(ConnectionErrorArgs), typeof(ConnectionErrorArgsInternal), false)]
        internal static ConnectionErrorArgsInternal ToInternal(this ConnectionErrorArgs instance)
        {
            if (instance == null)
            {
                return null;
            }
            // Unwraps by reading the internal instance the wrapper exposes.
            return instance.ConnectionErrorArgsInstance;
        }

        [BridgeConversion(typeof(ConnectionErrorArgsInternal), typeof(ConnectionErrorArgs), true)]
        internal static ConnectionErrorArgs ToBridge(this ConnectionErrorArgsInternal instance)
        {
            if (instance == null)
            {
                return null;
            }
            // Each call constructs a new wrapper around the internal arguments.
            return new ConnectionErrorArgs(instance);
        }

        #endregion
    }
}
