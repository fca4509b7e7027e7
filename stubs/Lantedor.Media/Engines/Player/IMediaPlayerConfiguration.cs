// Stub (maker's library): what the media host gives a player engine to start with.
using System.Net.NetworkInformation;
using System.Windows.Controls;

namespace Lantedor.Media.Engines.Player
{
    public interface IMediaPlayerConfiguration
    {
        string FriendlyName { get; }
        bool IsRenderlessOutput { get; }
        MediaContext MediaContext { get; }
        PhysicalAddress NetworkAdapterBinding { get; }
        bool OutOfProcess { get; }
        StreamCollection Streams { get; }
        bool StretchVideoToTile { get; }
        Canvas VideoContainer { get; }
    }
}
