// Stub (maker's library): what a video engine hands its extension when it starts: the stream URIs, the network
// adapter and the surface to render on.
using System.Windows.Controls;

namespace Lantedor.Media.Video
{
    public class InitializationParameters
    {
        public string VideoUri { get; set; }

        public string AudioUri { get; set; }

        public bool IsRenderlessOutput { get; set; }

        public string PhysicalAddress { get; set; }

        public Canvas RenderingSurface { get; set; }

        public bool StretchVideo { get; set; }
    }
}
