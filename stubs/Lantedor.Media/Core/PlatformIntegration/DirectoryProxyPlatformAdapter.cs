// Stand-in (media engine): gives a player the directory it reads camera entities from.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Media.Core.PlatformIntegration
{
    public class DirectoryProxyPlatformAdapter
    {
        public DirectoryProxyPlatformAdapter(IDatastoreProxy proxy) => Proxy = proxy;

        public IDatastoreProxy Proxy { get; }
    }
}
