using CustomMessageEventArgs_Bridge = Lantedor.Sdk.Media.Extension.Bridge.Contract.CustomMessageEventArgs;
using CustomMessageEventArgs = Lantedor.Sdk.Media.Extension.Contract.CustomMessageEventArgs;

namespace Lantedor
{
    /// <summary>
    /// Bridge event args wrap the internal args; conversions unwrap or wrap without copying data.
    /// </summary>
    internal static class CustomMessageEventArgsExtentions
    {
        /// <summary>
        /// Turns the current bridge object to the SDK internal object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(CustomMessageEventArgs_Bridge), typeof(CustomMessageEventArgs), false)]
        internal static CustomMessageEventArgs ToInternal(this CustomMessageEventArgs_Bridge instance)
        {
            // Null in gives null out in both directions, so event handlers can forward missing
            // args.
            if (instance == null)
                return null;

            return instance.CustomMessageEventArgsInstance;
        }

        /// <summary>
        /// Turns the current SDK internal object to a bridge object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(CustomMessageEventArgs), typeof(CustomMessageEventArgs_Bridge), true)]
        internal static CustomMessageEventArgs_Bridge ToBridge(this CustomMessageEventArgs instance)
        {
            // The object cast makes this a reference null check regardless of operator overloads.
            if ((object)instance == null)
                return null;

            return new CustomMessageEventArgs_Bridge(instance);
        }
    }
}
