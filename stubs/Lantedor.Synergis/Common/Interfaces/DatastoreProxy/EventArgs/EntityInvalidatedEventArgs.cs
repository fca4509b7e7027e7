// Stub (maker's library): directory notices: entities changed (invalidated) or removed.
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class EntityInvalidatedEventArgs : System.EventArgs
    {
        public EntityInvalidatedEventArgs(List<EventUpdateData> updates, bool isLocalUpdate)
        {
            Updates = updates;
            IsLocalUpdate = isLocalUpdate;
        }

        public List<EventUpdateData> Updates { get; }
        public bool IsLocalUpdate { get; }
    }

    public class EntityRemovedEventArgs : System.EventArgs
    {
        public EntityRemovedEventArgs(List<EventInsertData> updates)
        {
            Updates = updates;
        }

        public List<EventInsertData> Updates { get; }
    }
}
