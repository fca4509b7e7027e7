// Stub (maker's library): the plain media player configuration the host fills in.
using System.Net.NetworkInformation;
using System.Windows.Controls;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Media
{
    public class MediaPlayerConfiguration : IMediaPlayerConfiguration
    {
        public IDatastoreProxy DatastoreProxy { get; set; }
        public string FriendlyName { get; set; }
        public bool IsRenderlessOutput { get; set; }
        public MediaContext MediaContext { get; set; }
        public PhysicalAddress NetworkAdapterBinding { get; set; } = PhysicalAddress.None;
        public bool OutOfProcess { get; set; }
        public MediaStreams Streams { get; set; } = new MediaStreams();
        public bool StretchVideoToTile { get; set; }
        public Canvas VideoContainer { get; set; }
    }
}
