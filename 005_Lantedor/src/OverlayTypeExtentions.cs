using Lantedor.Sdk.Media;
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
	/// <summary>
	/// Contains extension methods to help convert between internal and bridge .NET objects
	/// </summary>
	internal static class OverlayTypeExtentions
	{
		/// <summary>
		/// Converts a <see cref="Lantedor.Sdk.Media.Bridge.OverlayType"/> to <see cref="Lantedor.Sdk.Media.OverlayType"/>.
		/// </summary>
		/// <param name="instance">The external instance that must be converted.</param>
		/// <returns>The internal instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.OverlayType), typeof(Lantedor.Sdk.Media.OverlayType))]
		internal static Lantedor.Sdk.Media.OverlayType ToInternal(this Lantedor.Sdk.Media.Bridge.OverlayType instance)
		{
			// Cast by underlying value, so overlay members must keep identical numbers in both
			// enums; unmatched values are not rejected.
			return (Lantedor.Sdk.Media.OverlayType)instance;
		}

		/// <summary>
		/// Converts a <see cref="Lantedor.Sdk.Media.OverlayType"/> to <see cref="Lantedor.Sdk.Media.Bridge.OverlayType"/>.
		/// </summary>
		/// <param name="instance">The internal instance that must be converted.</param>
		/// <returns>The external instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.OverlayType), typeof(Lantedor.Sdk.Media.Bridge.OverlayType), true)]
		internal static Lantedor.Sdk.Media.Bridge.OverlayType ToBridge(this Lantedor.Sdk.Media.OverlayType instance)
		{
			// Same numeric cast in reverse; no validation happens, so an undefined overlay value
			// survives the conversion.
			return (Lantedor.Sdk.Media.Bridge.OverlayType)instance;
		}
	}
}
