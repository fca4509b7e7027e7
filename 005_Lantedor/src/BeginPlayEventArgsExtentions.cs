/*
 * Maps begin-play event arguments between the bridge wrapper and the internal analog-monitor type:
 * ToInternal unwraps the held instance, ToBridge wraps it anew, and null passes through.
 */
using BeginPlayEventArgsInternal = Lantedor.Sdk.Media.AnalogMonitor.BeginPlayEventArgs;
using Lantedor.Sdk.Media.Bridge.AnalogMonitor;

namespace Lantedor
{
    internal static class BeginPlayEventArgsExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(BeginPlayEventArgs), typeof(BeginPlayEventArgsInternal), false)]
        internal static BeginPlayEventArgsInternal ToInternal(this BeginPlayEventArgs instance)
        {
            if (instance == null)
            {
                return null;
            }
            return instance.BeginPlayEventArgsInstance;
        }

        [BridgeConversion(typeof(BeginPlayEventArgsInternal), typeof(BeginPlayEventArgs), true)]
        internal static BeginPlayEventArgs ToBridge(this BeginPlayEventArgsInternal instance)
        {
            if (instance == null)
            {
                return null;
            }
            // A new wrapper is made on every call, so converting the same internal object twice
            // gives two distinct bridge objects.
            return new BeginPlayEventArgs(instance);
        }

        #endregion
    }
}
