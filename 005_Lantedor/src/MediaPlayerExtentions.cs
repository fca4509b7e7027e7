using Lantedor.Sdk.Media;
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
	/// <summary>
	/// Contains extension methods to help convert between internal and bridge .NET objects
	/// </summary>
	internal static class MediaPlayerExtentions
	{
		/// <summary>
		/// Converts a <see cref="MediaPlayer"/> to <see cref="Lantedor.Sdk.Media.MediaPlayer"/>.
		/// </summary>
		/// <param name="instance">The external instance that must be converted.</param>
		/// <returns>The internal instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.MediaPlayer), typeof(Lantedor.Sdk.Media.MediaPlayer))]
		internal static Lantedor.Sdk.Media.MediaPlayer ToInternal(this Lantedor.Sdk.Media.Bridge.MediaPlayer instance)
		{
			// Only the direction toward internal is offered here; null maps to null, otherwise the
			// wrapped player itself is returned, not a copy.
			if(instance == null)
			{
				return null;
			}

			return instance.MediaPlayerInstance;
		}
	}
}
