// Stub (maker's library): the proxy to the directory server and its managers; stubs/Lantedor.Synergis/DirectoryStandIn
// holds the stand-in directory behind it.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IDatastoreProxy
    {
        event EventHandler LoggedOn;
        event EventHandler LoggedOff;
        bool IsLoggedOn { get; }
        IEntityManager EntityManager { get; }
        IEventManager EventManager { get; }
        ISecurityManager SecurityManager { get; }
    }
}
