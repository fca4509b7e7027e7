namespace Lantedor.Sdk.Media.Extension.Audio
{
    /// <summary>
    /// Defines the basic behaviors for audio recording.
    /// </summary>
    public interface IAudioRecorderExtension : IMediaExtension
    {
        /// <summary>
        /// Starts recording the audio.
        /// </summary>
        void StartRecordingAudio();

        /// <summary>
        /// Stops recording the audio.
        /// </summary>
        void StopRecordingAudio();
    }
}
