using Lantedor.Sdk.Media.Bridge.Video;

namespace Lantedor
{
	/// <summary>
	/// Contains extension methods to help convert between internal and bridge .NET objects
	/// </summary>
	internal static class MotionDetectionConfigurationExtentions
	{
		/// <summary>
		/// Converts a <see cref="MotionDetectionConfiguration"/> to <see cref="Lantedor.Sdk.Media.Video.MotionDetectionConfiguration"/>.
		/// </summary>
		/// <param name="instance">The external instance that must be converted.</param>
		/// <returns>The internal instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.Video.MotionDetectionConfiguration), typeof(Lantedor.Sdk.Media.Video.MotionDetectionConfiguration))]
		internal static Lantedor.Sdk.Media.Video.MotionDetectionConfiguration ToInternal(this Lantedor.Sdk.Media.Bridge.Video.MotionDetectionConfiguration instance)
		{
			// Null maps to null so an absent configuration passes through without throwing.
			if(instance == null)
			{
				return null;
			}

			// Hands back the wrapped configuration itself, so edits made through the wrapper
			// affect the internal object directly.
			return instance.MotionDetectionConfigurationInstance;
		}

		/// <summary>
		/// Converts a <see cref="Lantedor.Sdk.Media.Video.MotionDetectionConfiguration"/> to <see cref="MotionDetectionConfiguration"/>.
		/// </summary>
		/// <param name="instance">The internal instance that must be converted.</param>
		/// <returns>The external instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.Video.MotionDetectionConfiguration), typeof(Lantedor.Sdk.Media.Bridge.Video.MotionDetectionConfiguration), true)]
		internal static Lantedor.Sdk.Media.Bridge.Video.MotionDetectionConfiguration ToBridge(this Lantedor.Sdk.Media.Video.MotionDetectionConfiguration instance)
		{
			// Null stays null, mirroring the conversion to internal.
			if(instance == null)
			{
				return null;
			}

			// A new wrapper is built per call, so two conversions of one configuration give
			// different wrapper objects around the same instance.
			return new Lantedor.Sdk.Media.Bridge.Video.MotionDetectionConfiguration(instance);
		}
	}
}
