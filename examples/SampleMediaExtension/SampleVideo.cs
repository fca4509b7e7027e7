using System;
using Lantedor.Sdk.Media.Bridge.Video;
using Lantedor.Sdk.Media.Extension.Bridge.Video;

namespace SampleMediaExtension
{
    /// <summary>
    /// The video extension the host's video engine is built on. The sample source is ready as soon
    /// as it is given a video URI; playback and metadata are its two other extensions.
    /// </summary>
    public class SampleVideo : SampleExtension, IVideoExtension
    {
        public event EventHandler<ErrorEventArgs> ErrorOccured;

        public event EventHandler Reinitialize;

        public bool Initialize(InitializationParameters initializationParameters)
        {
            return !string.IsNullOrEmpty(initializationParameters.VideoUri);
        }
    }
}
