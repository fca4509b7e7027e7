// Stub (maker's library): sends events and actions, and builds audit-trail descriptions.
using System.Collections.Generic;
using Lantedor.Synergis.Routables;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IEventManager
    {
        void SendRoutable(Routable routable);
        void SendAction(RoutableAction action);
        DescriptionHelper BuildDescriptionHelper(List<Parameter> parameters, int template);
    }
}
