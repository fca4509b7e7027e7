using Lantedor.Sdk.Media.Bridge.Video;

namespace Lantedor
{
	/// <summary>
	/// Contains extension methods to help convert between internal and bridge .NET objects
	/// </summary>
	internal static class MediaSizeExtentions
	{
		/// <summary>
		/// Converts a <see cref="MediaSize"/> to <see cref="Lantedor.Sdk.Media.Video.MediaSize"/>.
		/// </summary>
		/// <param name="instance">The external instance that must be converted.</param>
		/// <returns>The internal instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.Video.MediaSize), typeof(Lantedor.Sdk.Media.Video.MediaSize))]
		internal static Lantedor.Sdk.Media.Video.MediaSize ToInternal(this Lantedor.Sdk.Media.Bridge.Video.MediaSize instance)
		{
			// A null size converts to null rather than throwing.
			if(instance == null)
			{
				return null;
			}

			// Returns the wrapped size object, so it is shared rather than duplicated.
			return instance.MediaSizeInstance;
		}

		/// <summary>
		/// Converts a <see cref="Lantedor.Sdk.Media.Video.MediaSize"/> to <see cref="MediaSize"/>.
		/// </summary>
		/// <param name="instance">The internal instance that must be converted.</param>
		/// <returns>The external instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.Video.MediaSize), typeof(Lantedor.Sdk.Media.Bridge.Video.MediaSize), true)]
		internal static Lantedor.Sdk.Media.Bridge.Video.MediaSize ToBridge(this Lantedor.Sdk.Media.Video.MediaSize instance)
		{
			// Null stays null, mirroring the conversion to internal.
			if(instance == null)
			{
				return null;
			}

			// A new wrapper each call; two conversions of one size are different wrapper objects
			// over the same instance.
			return new Lantedor.Sdk.Media.Bridge.Video.MediaSize(instance);
		}
	}
}
