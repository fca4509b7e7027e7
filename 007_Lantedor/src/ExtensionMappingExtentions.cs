using Lantedor.Sdk.Media.Extension.Bridge.Contract;
using ExtensionMappingInternal = Lantedor.Sdk.Media.Extension.Contract.ExtensionMapping;

namespace Lantedor
{
    internal static class ExtensionMappingExtentions
    {
        /// <summary>
        /// Turns the current bridge object to the SDK internal object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        internal static ExtensionMappingInternal ToInternal(this ExtensionMapping instance)
        {
            // Null maps to null, so callers can pass optional mappings through without checking.
            if (instance == null)
                return null;

            return instance.ExtensionMappingInstance;
        }

        /// <summary>
        /// Turns the current SDK internal object to a bridge object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        internal static ExtensionMapping ToBridge(this ExtensionMappingInternal instance)
        {
            // The cast to object forces a reference comparison, bypassing any == operator the
            // internal type may define.
            if ((object)instance == null)
                return null;

            // Each call creates a new wrapper, so two conversions of one internal mapping are not
            // reference-equal.
            return new ExtensionMapping(instance);
        }
    }
}
