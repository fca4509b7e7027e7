/*
 * Converts between the bridge MediaExporter wrapper and the internal MediaExporter in both
 * directions, mapping null to null either way.
 */
using Lantedor.Sdk.Media.Export;

namespace Lantedor
{
    internal static class MediaExporterExtentions
    {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.Export.MediaExporter), typeof(MediaExporter), false)]
        internal static MediaExporter ToInternal(this Lantedor.Sdk.Media.Bridge.Export.MediaExporter instance)
        {
            if (instance == null)
            {
                return null;
            }
            // Unwraps by returning the internal exporter that the bridge object holds, rather than
            // building a new one.
            return instance.MediaExporterInstance;
        }

        [BridgeConversionAttribute(typeof(MediaExporter), typeof(Lantedor.Sdk.Media.Bridge.Export.MediaExporter), true)]
        internal static Lantedor.Sdk.Media.Bridge.Export.MediaExporter ToBridge(this MediaExporter instance)
        {
            if (ReferenceEquals(instance, null))
            {
                return null;
            }
            // Each call wraps the instance in a new bridge object.
            return new Lantedor.Sdk.Media.Bridge.Export.MediaExporter (instance);
        }
    }
}
