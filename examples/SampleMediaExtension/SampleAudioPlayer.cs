using System;
using Lantedor.Sdk.Media.Extension.Bridge.Audio;

namespace SampleMediaExtension
{
    /// <summary>
    /// Turns the audio of the sample source on and off. The other extensions of the session learn
    /// of it by a custom message.
    /// </summary>
    public class SampleAudioPlayer : SampleExtension, IAudioPlayerExtension
    {
        public event EventHandler Start;

        public event EventHandler Stop;

        public void StartPlayingAudio()
        {
            Start?.Invoke(this, EventArgs.Empty);
            HostingContext.PropagateCustomMessage("audio on");
        }

        public void StopPlayingAudio()
        {
            Stop?.Invoke(this, EventArgs.Empty);
            HostingContext.PropagateCustomMessage("audio off");
        }
    }
}
