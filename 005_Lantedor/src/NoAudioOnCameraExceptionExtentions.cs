using Lantedor.Sdk.Media;
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
	/// <summary>
	/// Contains extension methods to help convert between internal and bridge .NET objects
	/// </summary>
	internal static class NoAudioOnCameraExceptionExtentions
	{
		/// <summary>
		/// Converts a <see cref="NoAudioOnCameraException"/> to <see cref="NoAudioOnCameraException"/>.
		/// </summary>
		/// <param name="instance">The external instance that must be converted.</param>
		/// <returns>The internal instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.NoAudioOnCameraException), typeof(Lantedor.Sdk.Media.NoAudioOnCameraException))]
		internal static Lantedor.Sdk.Media.NoAudioOnCameraException ToInternal(this Lantedor.Sdk.Media.Bridge.NoAudioOnCameraException instance)
		{
			// A null exception converts to null instead of throwing.
			if(instance == null)
			{
				return null;
			}

			// Returns the internal exception held by the wrapper, the same object the wrapper was
			// built around.
			return instance.NoAudioOnCameraExceptionInstance;
		}

		/// <summary>
		/// Converts a <see cref="NoAudioOnCameraException"/> to <see cref="NoAudioOnCameraException"/>.
		/// </summary>
		/// <param name="instance">The internal instance that must be converted.</param>
		/// <returns>The external instance that was converted.</returns>
		[BridgeConversion(typeof(Lantedor.Sdk.Media.NoAudioOnCameraException), typeof(Lantedor.Sdk.Media.Bridge.NoAudioOnCameraException), true)]
		internal static Lantedor.Sdk.Media.Bridge.NoAudioOnCameraException ToBridge(this Lantedor.Sdk.Media.NoAudioOnCameraException instance)
		{
			// Null stays null, matching the reverse direction.
			if(instance == null)
			{
				return null;
			}

			// Wraps the internal exception in a new public one per call, so rethrowing across the
			// boundary yields a new wrapper each time.
			return new Lantedor.Sdk.Media.Bridge.NoAudioOnCameraException(instance);
		}
	}
}
