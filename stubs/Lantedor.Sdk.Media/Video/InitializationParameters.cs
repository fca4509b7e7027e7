// Stub (maker's library): internal media SDK type, what a video source is initialized with.
using System;
using System.Windows.Controls;

namespace Lantedor.Sdk.Media.Video
{
    public class InitializationParameters
    {
        public InitializationParameters()
        {
        }

        /// <summary>The media host's parameters, as the SDK takes them.</summary>
        public InitializationParameters(Lantedor.Media.Video.InitializationParameters parameters)
        {
            AudioUri = parameters.AudioUri;
            IsRenderlessOutput = parameters.IsRenderlessOutput;
            PhysicalAddress = parameters.PhysicalAddress;
            RenderingSurface = parameters.RenderingSurface;
            StretchVideo = parameters.StretchVideo;
            VideoUri = parameters.VideoUri;
        }

        public string AudioUri { get; set; }
        public bool IsRenderlessOutput { get; set; }
        public string PhysicalAddress { get; set; }
        public Canvas RenderingSurface { get; set; }
        public bool StretchVideo { get; set; }
        public string VideoUri { get; set; }
    }
}
