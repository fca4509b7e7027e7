// Stub (maker's library): entities of the directory, their change notices and the update work queue.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Platform.DataStore.EntityQuery;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IEntityManager
    {
        event EventHandler<EntityRemovedEventArgs> EntityRemoved;
        event EventHandler<EntityInvalidatedEventArgs> EntityInvalidated;
        IBOSystemConfiguration SystemConfiguration { get; }
        T GetEntity<T>(Guid entityGuid) where T : class;
        T GetEntity<T>(Guid entityGuid, EntityType entityType, ValidFlags validFlags) where T : class;
        List<Guid> GetEntityList(EntityType entityType);
        void ExecuteEntityQuery(EntityGuidQuery query);
        void QueueUpdateWorkItem(Action work);
        void QueueAndWaitUpdateWorkItem(Action work);
        void SafeUpdateDS();
        T GetEntity<T>(int logicalId, bool useCache) where T : class;
        T GetEntity<T>(Guid entityGuid, bool useCache) where T : class;
    }
}
