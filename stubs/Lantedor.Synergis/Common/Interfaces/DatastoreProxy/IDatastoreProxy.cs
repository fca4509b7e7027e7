// Stand-in (server): the proxy to the directory server that engines are given; no member is called through it yet.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IDatastoreProxy
    {
    }
}
