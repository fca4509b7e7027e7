using System;
namespace Lantedor.Sdk.Media.Bridge
{
	/// <summary>
	/// Public wrapper that holds the internal exception; the conversion extensions hand that held
	/// object back unchanged.
	/// </summary>
	public class NoAudioOnCameraException : Exception 
	{
		protected internal Lantedor.Sdk.Media.NoAudioOnCameraException NoAudioOnCameraExceptionInstance { get; protected set; }

		/// <summary>
		/// Used when an internal exception is wrapped, so the wrapper keeps a reference to that
		/// same object.
		/// </summary>
		internal NoAudioOnCameraException(Lantedor.Sdk.Media.NoAudioOnCameraException instance)
			: base(instance == null ? null : instance.Message, instance == null ? null : instance.InnerException)
		{
			NoAudioOnCameraExceptionInstance = instance;
		}

		/// <summary>
		/// Builds the internal exception first and wraps it; the wrapper takes the message and
		/// inner exception from it.
		/// </summary>
		public NoAudioOnCameraException(string message, Exception innerException) : this(new Lantedor.Sdk.Media.NoAudioOnCameraException(message, innerException)) {}

		public NoAudioOnCameraException(string message) : this(new Lantedor.Sdk.Media.NoAudioOnCameraException(message, null)) {}

		/// <summary>
		/// Pairs the wrapper with a fresh internal exception, so a later conversion to internal
		/// returns a non-null object.
		/// </summary>
		public NoAudioOnCameraException() : this(new Lantedor.Sdk.Media.NoAudioOnCameraException()) {}
	}
}
