using Lantedor.Sdk.Media;
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
	/// <summary>
	/// Contains extension methods to help convert between internal and bridge .NET objects
	/// </summary>
	internal static class NetworkTransportExtentions
	{
		/// <summary>
		/// Converts a <see cref="NetworkTransport"/> to <see cref="NetworkTransport"/>.
		/// </summary>
		/// <param name="instance">The external instance that must be converted.</param>
		/// <returns>The internal instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.NetworkTransport), typeof(Lantedor.Sdk.Media.NetworkTransport))]
		internal static Lantedor.Sdk.Media.NetworkTransport ToInternal(this Lantedor.Sdk.Media.Bridge.NetworkTransport instance)
		{
			// Numeric enum cast: both transport enums must assign the same underlying value to
			// each member, and out-of-range values pass through unchecked.
			return (Lantedor.Sdk.Media.NetworkTransport)instance;
		}

		/// <summary>
		/// Converts a <see cref="NetworkTransport"/> to <see cref="NetworkTransport"/>.
		/// </summary>
		/// <param name="instance">The internal instance that must be converted.</param>
		/// <returns>The external instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.NetworkTransport), typeof(Lantedor.Sdk.Media.Bridge.NetworkTransport), true)]
		internal static Lantedor.Sdk.Media.Bridge.NetworkTransport ToBridge(this Lantedor.Sdk.Media.NetworkTransport instance)
		{
			// Reverse numeric cast; changing one enum's numbers alone maps transports to the wrong
			// member without error.
			return (Lantedor.Sdk.Media.Bridge.NetworkTransport)instance;
		}
	}
}
