using ExtensionContractException_Bridge = Lantedor.Sdk.Media.Extension.Bridge.ExtensionContractException;
using ExtensionContractException = Lantedor.Sdk.Media.Extension.ExtensionContractException;

namespace Lantedor
{
    internal static class ExtensionContractExceptionExtentions
    {
        /// <summary>
        /// Turns the current bridge object to the SDK internal object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(ExtensionContractException_Bridge), typeof(ExtensionContractException), false)]
        internal static ExtensionContractException ToInternal(this ExtensionContractException_Bridge instance)
        {
            // Returns the wrapped internal exception.
            if (instance == null)
                return null;

            return instance.ExtensionContractExceptionInstance;
        }

        /// <summary>
        /// Turns the current SDK internal object to a bridge object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(ExtensionContractException), typeof(ExtensionContractException_Bridge), true)]
        internal static ExtensionContractException_Bridge ToBridge(this ExtensionContractException instance)
        {
            // The object cast keeps the null test a plain reference comparison.
            if ((object)instance == null)
                return null;

            // Wraps rather than copies, so message and inner exception come from the internal
            // instance.
            return new ExtensionContractException_Bridge(instance);
        }
    }
}
