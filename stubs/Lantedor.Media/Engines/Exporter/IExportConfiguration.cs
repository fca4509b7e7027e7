// Stub (maker's library): what the media host gives an export engine: the stream, the network card, a name.
using System.Net.NetworkInformation;

namespace Lantedor.Media.Engines.Exporter
{
    public interface IExportConfiguration
    {
        string FriendlyName { get; }
        PhysicalAddress NetworkAdapterBinding { get; }
        string StreamId { get; }
    }
}
