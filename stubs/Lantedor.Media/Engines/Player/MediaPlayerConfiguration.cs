// Stub (maker's library): the plain media player configuration the host fills.
using System.Net.NetworkInformation;
using System.Windows.Controls;

namespace Lantedor.Media.Engines.Player
{
    public class MediaPlayerConfiguration : IMediaPlayerConfiguration
    {
        public string FriendlyName { get; set; }
        public bool IsRenderlessOutput { get; set; }
        public MediaContext MediaContext { get; set; }
        public PhysicalAddress NetworkAdapterBinding { get; set; } = PhysicalAddress.None;
        public bool OutOfProcess { get; set; }
        public StreamCollection Streams { get; set; } = new StreamCollection();
        public bool StretchVideoToTile { get; set; }
        public Canvas VideoContainer { get; set; }
    }
}
