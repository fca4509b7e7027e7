// Stub (maker's library): one changed or removed entity in a directory notice.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class EventUpdateData
    {
        public EventUpdateData(Guid entityGuid, EntityType entityType, ValidFlags validFlag)
        {
            EntityGuid = entityGuid;
            EntityType = entityType;
            ValidFlag = validFlag;
        }

        public Guid EntityGuid { get; }
        public EntityType EntityType { get; }
        public ValidFlags ValidFlag { get; }
    }

    public class EventInsertData : EventUpdateData
    {
        public EventInsertData(Guid entityGuid, EntityType entityType)
            : base(entityGuid, entityType, ValidFlags.Entity)
        {
        }
    }
}
