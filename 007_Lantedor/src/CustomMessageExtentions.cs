using Lantedor.Sdk.Media.Extension.Bridge.Contract;
using CustomMessage_Bridge = Lantedor.Sdk.Media.Extension.Bridge.Contract.CustomMessage;
using CustomMessage = Lantedor.Sdk.Media.Extension.Contract.CustomMessage;

namespace Lantedor
{
    /// <summary>
    /// Bridge CustomMessage wraps the internal one, so ToInternal unwraps and ToBridge wraps.
    /// </summary>
    internal static class CustomMessageExtentions
    {
        /// <summary>
        /// Turns the current bridge object to the SDK internal object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(CustomMessage_Bridge), typeof(CustomMessage), false)]
        internal static CustomMessage ToInternal(this CustomMessage_Bridge instance)
        {
            if (instance == null)
                return null;

            // Returns the wrapped instance itself, so changes made through either side are seen by
            // both.
            return instance.CustomMessageInstance;
        }

        /// <summary>
        /// Turns the current SDK internal object to a bridge object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(CustomMessage), typeof(CustomMessage_Bridge), true)]
        internal static CustomMessage_Bridge ToBridge(this CustomMessage instance)
        {
            if ((object)instance == null)
                return null;

            // Creates a new wrapper per call; reference equality between bridge messages is not
            // preserved.
            return new CustomMessage_Bridge(instance);
        }
    }
}
