// Stub (maker's library): what the media host gives a player engine: its streams, the directory proxy, the
// surface to render on and the network adapter.
using System.Net.NetworkInformation;
using System.Windows.Controls;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Media
{
    public interface IMediaPlayerConfiguration
    {
        MediaStreams Streams { get; }

        string FriendlyName { get; }

        MediaContext MediaContext { get; }

        bool OutOfProcess { get; }

        IDatastoreProxy DatastoreProxy { get; }

        Canvas VideoContainer { get; }

        PhysicalAddress NetworkAdapterBinding { get; }

        bool IsRenderlessOutput { get; }

        bool StretchVideoToTile { get; }
    }
}
