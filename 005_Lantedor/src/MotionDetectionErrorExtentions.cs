using Lantedor.Sdk.Media.Bridge.Video;

namespace Lantedor
{
	/// <summary>
	/// Contains extension methods to help convert between internal and bridge .NET objects
	/// </summary>
	internal static class MotionDetectionErrorExtentions
	{
		/// <summary>
		/// Converts a <see cref="MotionDetectionError"/> to <see cref="Lantedor.Sdk.Media.Video.MotionDetectionError"/>.
		/// </summary>
		/// <param name="instance">The external instance that must be converted.</param>
		/// <returns>The internal instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.Video.MotionDetectionError), typeof(Lantedor.Sdk.Media.Video.MotionDetectionError))]
		internal static Lantedor.Sdk.Media.Video.MotionDetectionError ToInternal(this Lantedor.Sdk.Media.Bridge.Video.MotionDetectionError instance)
		{
			// Numeric enum cast: each error member must hold the same underlying value in both
			// enums, and unknown values are carried over rather than rejected.
			return (Lantedor.Sdk.Media.Video.MotionDetectionError)instance;
		}

		/// <summary>
		/// Converts a <see cref="Lantedor.Sdk.Media.Video.MotionDetectionError"/> to <see cref="MotionDetectionError"/>.
		/// </summary>
		/// <param name="instance">The internal instance that must be converted.</param>
		/// <returns>The external instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.Video.MotionDetectionError), typeof(Lantedor.Sdk.Media.Bridge.Video.MotionDetectionError), true)]
		internal static Lantedor.Sdk.Media.Bridge.Video.MotionDetectionError ToBridge(this Lantedor.Sdk.Media.Video.MotionDetectionError instance)
		{
			// Reverse numeric cast; any renumbering of one enum alone silently changes the
			// reported error.
			return (Lantedor.Sdk.Media.Bridge.Video.MotionDetectionError)instance;
		}
	}
}
