using System.Linq;
using Lantedor.Sdk.Media.Extension.Bridge.Video;

namespace Lantedor
{
    /// <summary>
    /// The IActiveXControlExtension extensions.
    /// </summary>
    internal static class IActiveXControlExtensionExtentions
    {
    	#region Methods

        /// <summary>
        /// Returns a new Implementation::ActiveXControlExtension from the specified Bridge::ActiveXControlExtension instance.
        /// </summary>
        /// <param name="instance">The Bridge::ActiveXControlExtension instance to convert.</param>
    	internal static Lantedor.Sdk.Media.Extension.Video.IActiveXControlExtension ToInternal(this Lantedor.Sdk.Media.Extension.Bridge.Video.IActiveXControlExtension instance)
        {
    		// The bridge instance is wrapped and not copied, so the result reads the same
    		// underlying object; a null instance is passed to the wrapper as it is.
    		return new Lantedor.Sdk.Media.Extension.Bridge.Video.ActiveXControlExtension(instance);
        }

        /// <summary>
        /// Returns a new Bridge::IActiveXControlExtension from the specified IActiveXControlExtension instance.
        /// </summary>
        /// <param name="instance">The IActiveXControlExtension instance to convert.</param>
    	internal static Lantedor.Sdk.Media.Extension.Bridge.Video.IActiveXControlExtension ToBridge(this Lantedor.Sdk.Media.Extension.Video.IActiveXControlExtension instance)
        {
    		// The cast only succeeds when the instance is the bridge ActiveXControlExtension
    		// wrapper; any other implementation throws InvalidCastException.
    		return ((Lantedor.Sdk.Media.Extension.Bridge.Video.ActiveXControlExtension)instance).IActiveXControlExtensionInstance;
        }

    	#endregion
    }
}
