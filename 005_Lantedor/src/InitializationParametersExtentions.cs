/*
 * Converts video initialization parameters between the SDK object and its bridge wrapper in both
 * directions, passing null through unchanged.
 */
using Lantedor.Sdk.Media.Bridge.Video;

namespace Lantedor
{
    internal static class InitializationParametersExtentions
    {
        /// <summary>
        /// Hands back the SDK object stored in the wrapper, read through
        /// InitializationParametersInstance.
        /// </summary>
        [BridgeConversion(typeof(InitializationParameters), typeof(Lantedor.Sdk.Media.Video.InitializationParameters))]
        internal static Lantedor.Sdk.Media.Video.InitializationParameters ToInternal(this Lantedor.Sdk.Media.Bridge.Video.InitializationParameters instance)
        {
            if(instance == null)
            {
                return null;
            }
            return instance.InitializationParametersInstance;
        }
        /// <summary>
        /// Wraps the given parameters in a newly created bridge object, one per call.
        /// </summary>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Video.InitializationParameters), typeof(InitializationParameters), true)]
        internal static Lantedor.Sdk.Media.Bridge.Video.InitializationParameters ToBridge(this Lantedor.Sdk.Media.Video.InitializationParameters instance)
        {
            if(instance == null)
            {
                return null;
            }
            return new InitializationParameters(instance);
        }   
     }
}
