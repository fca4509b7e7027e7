using Lantedor.Sdk.Media.Bridge.Video;

namespace Lantedor
{
	/// <summary>
	/// Contains extension methods to help convert between internal and bridge .NET objects
	/// </summary>
	internal static class MotionMapEventArgsExtentions
	{
		/// <summary>
		/// Converts a <see cref="MotionMapEventArgs"/> to <see cref="Lantedor.Sdk.Media.Video.MotionMapEventArgs"/>.
		/// </summary>
		/// <param name="instance">The external instance that must be converted.</param>
		/// <returns>The internal instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.Video.MotionMapEventArgs), typeof(Lantedor.Sdk.Media.Video.MotionMapEventArgs))]
		internal static Lantedor.Sdk.Media.Video.MotionMapEventArgs ToInternal(this Lantedor.Sdk.Media.Bridge.Video.MotionMapEventArgs instance)
		{
			// Null event data maps to null instead of throwing.
			if(instance == null)
			{
				return null;
			}

			// Returns the wrapped event data object, not a copy.
			return instance.MotionMapEventArgsInstance;
		}

		/// <summary>
		/// Converts a <see cref="Lantedor.Sdk.Media.Video.MotionMapEventArgs"/> to <see cref="MotionMapEventArgs"/>.
		/// </summary>
		/// <param name="instance">The internal instance that must be converted.</param>
		/// <returns>The external instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.Video.MotionMapEventArgs), typeof(Lantedor.Sdk.Media.Bridge.Video.MotionMapEventArgs), true)]
		internal static Lantedor.Sdk.Media.Bridge.Video.MotionMapEventArgs ToBridge(this Lantedor.Sdk.Media.Video.MotionMapEventArgs instance)
		{
			// Null stays null, matching the opposite direction.
			if(instance == null)
			{
				return null;
			}

			// Each call makes a new wrapper, so handlers receiving the same event twice get
			// distinct wrapper objects around one internal instance.
			return new Lantedor.Sdk.Media.Bridge.Video.MotionMapEventArgs(instance);
		}
	}
}
