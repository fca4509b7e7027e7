// Stub (maker's library): internal media SDK exception for a camera without audio.
using System;

namespace Lantedor.Sdk.Media
{
    public class NoAudioOnCameraException : Lantedor.Sdk.SdkException
    {
        public NoAudioOnCameraException() : base("The camera has no audio.") { }

        public NoAudioOnCameraException(string message, Exception innerException) : base(message, innerException) { }
    }
}
