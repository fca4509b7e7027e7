// Stand-in (server): the proxy to the directory server that engines are given.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IDatastoreProxy
    {
        event EventHandler<LoggedOnEventArgs> LoggedOn;

        event EventHandler<LoggedOffEventArgs> LoggedOff;

        IEntityManager EntityManager { get; }

        Guid CurrentUserGuid { get; }

        Guid ApplicationGuid { get; }
    }
}
