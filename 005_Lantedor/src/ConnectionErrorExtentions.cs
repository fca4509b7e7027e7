/*
 * Converts the connection error value between its bridge and internal types by explicit cast, in
 * both directions. Unlike the event-argument converters, neither method checks for null or wraps
 * anything.
 */
using Lantedor.Sdk.Media;
using ConnectionErrorBridge = Lantedor.Sdk.Media.Bridge.ConnectionError;

namespace Lantedor
{
    internal static class ConnectionErrorExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(ConnectionErrorBridge), typeof(ConnectionError), false)]
        internal static ConnectionError ToInternal(this ConnectionErrorBridge instance)
        {
            return (ConnectionError)instance;
        }

        [BridgeConversion(typeof(ConnectionError), typeof(ConnectionErrorBridge), true)]
        internal static ConnectionErrorBridge ToBridge(this ConnectionError instance)
        {
            return (ConnectionErrorBridge)instance;
        }

        #endregion
    }
}
