using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Media.Extension.Contract;
using Lantedor.Sdk.Media.Extension.Bridge.Contract;
using Lantedor.Sdk.Media.Extension.Bridge;

namespace Lantedor
{
    /// <summary>
    /// The Video Extension IEnumerable extensions.
    /// </summary>
    internal static class IEnumerableExtentions
    {
    	#region Methods

        /// <summary>
        /// Returns a new IEnumerable<ExtensionMapping> from the specified IEnumerable<Bridge::ExtensionMapping> instance.
        /// </summary>
        /// <param name="instance">The IEnumerable<Bridge::ExtensionMapping> instance to convert.</param>
    	internal static IEnumerable<Lantedor.Sdk.Media.Extension.Contract.ExtensionMapping> ToInternal(this IEnumerable<Lantedor.Sdk.Media.Extension.Bridge.Contract.ExtensionMapping> instance)
        {
    		// A null list maps to null rather than an empty list, so callers can tell a missing
    		// list from an empty one.
    		if (instance == null)
    		{
    			return null;
    		}

    		// ToList runs the conversion now, so the result is a fixed copy that later changes to
    		// the source list do not affect.
    		return instance.Select(extensionContract => extensionContract.ToInternal()).ToList();
        }

        /// <summary>
        /// Returns a new IEnumerable<Bridge::ExtensionMapping> from the specified IEnumerable<ExtensionMapping> instance.
        /// </summary>
        /// <param name="instance">The IEnumerable<ExtensionMapping> instance to convert.</param>
    	internal static IEnumerable<Lantedor.Sdk.Media.Extension.Bridge.Contract.ExtensionMapping> ToBridge(this IEnumerable<Lantedor.Sdk.Media.Extension.Contract.ExtensionMapping> instance)
        {
    		if (instance == null)
    		{
    			return null;
    		}

    		// Each item goes through its own ToBridge, and the list is built at once rather than
    		// lazily.
    		return instance.Select(i => i.ToBridge()).ToList();
        }

    	#endregion
    }
}
