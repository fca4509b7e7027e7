using System;

namespace Lantedor.Sdk.Media.Extension.Audio
{
    /// <summary>
    /// Defines the basic behaviors for audio playback.
    /// </summary>
    public interface IAudioPlayerExtension : IMediaExtension
    {
        /// <summary>
        /// Starts playing the audio.
        /// </summary>
        void StartPlayingAudio();

        /// <summary>
        /// Stops playing the audio.
        /// </summary>
        void StopPlayingAudio();

        /// <summary>
        /// Occurs when the audio playback starts.
        /// </summary>
        event EventHandler Start;

        /// <summary>
        /// Occurs when the audio playback stops.
        /// </summary>
        event EventHandler Stop;
    }
}
