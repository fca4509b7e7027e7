using ExportRule = Lantedor.Sdk.Media.Extension.Export.ExportRule;
using ExportRule_Bridge = Lantedor.Sdk.Media.Extension.Bridge.Export.ExportRule;

namespace Lantedor
{
    internal static class ExportRuleExtentions
    {
        /// <summary>
        /// Turns the current bridge object to the SDK internal object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(ExportRule_Bridge), typeof(ExportRule), false)]
        internal static ExportRule ToInternal(this ExportRule_Bridge instance)
        {
            // Null passes through as null, mirroring ToBridge.
            if (instance == null)
                return null;

            // Hands back the wrapped internal rule, not a copy.
            return instance.ExportRuleInstance;
        }

        /// <summary>
        /// Turns the current SDK internal object to a bridge object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        [BridgeConversion(typeof(ExportRule), typeof(ExportRule_Bridge), true)]
        internal static ExportRule_Bridge ToBridge(this ExportRule instance)
        {
            if ((object)instance == null)
                return null;

            // Each call allocates a new bridge wrapper around the same internal rule.
            return new ExportRule_Bridge(instance);
        }
    }
}
