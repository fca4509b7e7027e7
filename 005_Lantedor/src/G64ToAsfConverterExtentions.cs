/*
 * Maps the export converter object between the SDK and its bridge wrapper: ToInternal reads the
 * wrapped instance back, and ToBridge wraps a given one.
 */
using Lantedor.Sdk.Media.Bridge.Export;

namespace Lantedor
{
    internal static class G64ToAsfConverterExtentions
    {
        /// <summary>
        /// Null input returns null before the wrapper's G64ToAsfConverterInstance property is
        /// touched.
        /// </summary>
        [BridgeConversion(typeof(G64ToAsfConverter), typeof(Lantedor.Sdk.Media.Export.G64ToAsfConverter))]
        internal static Lantedor.Sdk.Media.Export.G64ToAsfConverter ToInternal(this Lantedor.Sdk.Media.Bridge.Export.G64ToAsfConverter instance)
        {
            if(instance == null)
            {
                return null;
            }
            return instance.G64ToAsfConverterInstance;
        }
        /// <summary>
        /// Builds a new wrapper on each call; the attribute's true flag sets it apart from the
        /// unwrapping method.
        /// </summary>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Export.G64ToAsfConverter), typeof(G64ToAsfConverter), true)]
        internal static Lantedor.Sdk.Media.Bridge.Export.G64ToAsfConverter ToBridge(this Lantedor.Sdk.Media.Export.G64ToAsfConverter instance)
        {
            if(instance == null)
            {
                return null;
            }
            return new G64ToAsfConverter(instance);
        }   
     }
}
