/*
 * Moves a media blocking configuration between the SDK type and its bridge wrapper, with one
 * tagged method per direction for GeneralSdkBridgeConverter to find.
 */
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
    internal static class MediaBlockingConfigurationExtentions
    {
        /// <summary>
        /// Gives back the configuration object the wrapper holds; a null wrapper returns null.
        /// </summary>
        [BridgeConversion(typeof(MediaBlockingConfiguration), typeof(Lantedor.Sdk.Media.MediaBlockingConfiguration))]
        internal static Lantedor.Sdk.Media.MediaBlockingConfiguration ToInternal(this Lantedor.Sdk.Media.Bridge.MediaBlockingConfiguration instance)
        {
            if(instance == null)
            {
                return null;
            }
            return instance.MediaBlockingConfigurationInstance;
        }
        /// <summary>
        /// Wraps the configuration in a newly created bridge object; null input returns null.
        /// </summary>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.MediaBlockingConfiguration), typeof(MediaBlockingConfiguration), true)]
        internal static Lantedor.Sdk.Media.Bridge.MediaBlockingConfiguration ToBridge(this Lantedor.Sdk.Media.MediaBlockingConfiguration instance)
        {
            if(instance == null)
            {
                return null;
            }
            return new MediaBlockingConfiguration(instance);
        }   
     }
}
