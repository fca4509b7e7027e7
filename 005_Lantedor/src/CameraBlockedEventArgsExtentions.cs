/*
 * Converts camera-blocked event arguments between the analog-monitor bridge wrapper and its
 * internal counterpart. ToInternal unwraps to the held instance, and ToBridge constructs a new
 * wrapper.
 */
using CameraBlockedEventArgsInternal = Lantedor.Sdk.Media.AnalogMonitor.CameraBlockedEventArgs;
using Lantedor.Sdk.Media.Bridge.AnalogMonitor;

namespace Lantedor
{
    internal static class CameraBlockedEventArgsExtentions
    {
        #region Conversion

        /// <summary>
        /// Direction flag false: bridge to internal.
        /// </summary>
        [BridgeConversion(typeof(CameraBlockedEventArgs), typeof(CameraBlockedEventArgsInternal), false)]
        internal static CameraBlockedEventArgsInternal ToInternal(this CameraBlockedEventArgs instance)
        {
            if (instance == null)
            {
                return null;
            }
            return instance.CameraBlockedEventArgsInstance;
        }

        [BridgeConversion(typeof(CameraBlockedEventArgsInternal), typeof(CameraBlockedEventArgs), true)]
        internal static CameraBlockedEventArgs ToBridge(this CameraBlockedEventArgsInternal instance)
        {
            // Null internal arguments give a null bridge object instead of a wrapper around null.
            if (instance == null)
            {
                return null;
            }
            return new CameraBlockedEventArgs(instance);
        }

        #endregion
    }
}
