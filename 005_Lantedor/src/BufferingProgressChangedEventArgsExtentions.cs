/*
 * Converts buffering-progress event arguments between the bridge wrapper and the internal media
 * type. ToBridge constructs a wrapper, and ToInternal reads the instance a wrapper exposes.
 */
using BufferingProgressChangedEventArgsInternal = Lantedor.Sdk.Media.BufferingProgressChangedEventArgs;
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
    internal static class BufferingProgressChangedEventArgsExtentions
    {       
        #region Conversion

        [BridgeConversion(typeof(BufferingProgressChangedEventArgs), typeof(BufferingProgressChangedEventArgsInternal), false)]
        internal static BufferingProgressChangedEventArgsInternal ToInternal(this BufferingProgressChangedEventArgs instance)
        {
            // Null is checked first because reading the instance property of a null reference
            // would throw.
            if (instance == null)
            {
                return null;
            }
            return instance.BufferingProgressChangedEventArgsInstance;
        }

        /// <summary>
        /// Direction flag true: this method goes from internal to bridge.
        /// </summary>
        [BridgeConversion(typeof(BufferingProgressChangedEventArgsInternal), typeof(BufferingProgressChangedEventArgs), true)]
        internal static BufferingProgressChangedEventArgs ToBridge(this BufferingProgressChangedEventArgsInternal instance)
        {
            if (instance == null)
            {
                return null;
            }
            return new BufferingProgressChangedEventArgs(instance);
        }

        #endregion
    }
}
