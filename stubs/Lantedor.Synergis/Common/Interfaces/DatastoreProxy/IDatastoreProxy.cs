// Stub (maker's library): the proxy to the directory server and its managers; stubs/Lantedor.Synergis/DirectoryStandIn
// holds the stand-in directory behind it.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IDatastoreProxy
    {
        event EventHandler<LoggedOnEventArgs> LoggedOn;
        event EventHandler<LoggedOffEventArgs> LoggedOff;
        bool IsLoggedOn { get; }
        IEntityManager EntityManager { get; }
        IEventManager EventManager { get; }
        ISecurityManager SecurityManager { get; }
        Guid CurrentUserGuid { get; }
        Guid ApplicationGuid { get; }
    }
}
