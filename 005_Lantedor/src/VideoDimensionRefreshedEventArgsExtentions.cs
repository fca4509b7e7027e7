/*
 * Converts video dimension event arguments between the bridge type and the internal SDK type in
 * both directions, passing null through unchanged. ToInternal unwraps the internal instance held
 * by a bridge object, while ToBridge wraps an internal instance in a new bridge object.
 */
using Lantedor;
using Lantedor.Sdk;

namespace Lantedor
{
    internal static class VideoDimensionRefreshedEventArgsExtentions
    {
        [BridgeConversion(typeof(global::Lantedor.Sdk.Media.Bridge.VideoDimensionRefreshedEventArgs), typeof(global::Lantedor.Sdk.Media.VideoDimensionRefreshedEventArgs), false)]
        internal static global::Lantedor.Sdk.Media.VideoDimensionRefreshedEventArgs ToInternal(this global::Lantedor.Sdk.Media.Bridge.VideoDimensionRefreshedEventArgs instance)
        {
            // A null bridge object yields null rather than throwing.
            if (instance == null)
                return null;

            return instance.VideoDimensionRefreshedEventArgsInstance;
        }

        [BridgeConversion(typeof(global::Lantedor.Sdk.Media.VideoDimensionRefreshedEventArgs), typeof(global::Lantedor.Sdk.Media.Bridge.VideoDimensionRefreshedEventArgs), true)]
        internal static global::Lantedor.Sdk.Media.Bridge.VideoDimensionRefreshedEventArgs ToBridge(this global::Lantedor.Sdk.Media.VideoDimensionRefreshedEventArgs instance)
        {
            if (ReferenceEquals(instance, null))
                return null;

            // Each call builds a new wrapper, so converting the same instance twice gives two
            // distinct bridge objects.
            return new global::Lantedor.Sdk.Media.Bridge.VideoDimensionRefreshedEventArgs(instance);
        }
    }
}
