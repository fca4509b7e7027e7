using Lantedor.Sdk.Media.Bridge.Video;

namespace Lantedor
{
	/// <summary>
	/// Contains extension methods to help convert between internal and bridge .NET objects
	/// </summary>
	internal static class MotionMapExtentions
	{
		/// <summary>
		/// Converts a <see cref="MotionMap"/> to <see cref="Lantedor.Sdk.Media.Video.MotionMap"/>.
		/// </summary>
		/// <param name="instance">The external instance that must be converted.</param>
		/// <returns>The internal instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.Video.MotionMap), typeof(Lantedor.Sdk.Media.Video.MotionMap))]
		internal static Lantedor.Sdk.Media.Video.MotionMap ToInternal(this Lantedor.Sdk.Media.Bridge.Video.MotionMap instance)
		{
			// A null map converts to null.
			if(instance == null)
			{
				return null;
			}

			// Returns the wrapped map itself, so the caller shares state with the wrapper.
			return instance.MotionMapInstance;
		}

		/// <summary>
		/// Converts a <see cref="Lantedor.Sdk.Media.Video.MotionMap"/> to <see cref="MotionMap"/>.
		/// </summary>
		/// <param name="instance">The internal instance that must be converted.</param>
		/// <returns>The external instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.Video.MotionMap), typeof(Lantedor.Sdk.Media.Bridge.Video.MotionMap), true)]
		internal static Lantedor.Sdk.Media.Bridge.Video.MotionMap ToBridge(this Lantedor.Sdk.Media.Video.MotionMap instance)
		{
			// Null passes through as null.
			if(instance == null)
			{
				return null;
			}

			// A fresh wrapper per call; wrapper identity is not stable across conversions of the
			// same map.
			return new Lantedor.Sdk.Media.Bridge.Video.MotionMap(instance);
		}
	}
}
