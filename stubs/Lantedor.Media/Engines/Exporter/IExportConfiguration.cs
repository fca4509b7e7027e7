// Stub (maker's library): what the media host gives an exporter engine: the directory proxy, the stream and the network adapter.
using System.Net.NetworkInformation;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Media.Engines.Exporter
{
    public interface IExportConfiguration
    {
        IDatastoreProxy Proxy { get; }

        string StreamId { get; }

        string FriendlyName { get; }

        PhysicalAddress NetworkAdapterBinding { get; }
    }
}
