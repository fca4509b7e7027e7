// Stub (maker's library): a batch of entities to load from the directory in one trip.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Platform.DataStore.EntityQuery
{
    public class EntityGuidQuery
    {
        public List<(Guid EntityGuid, EntityType EntityType, ValidFlags ValidFlags)> Queries { get; } = new List<(Guid, EntityType, ValidFlags)>();

        public void AddQuery(Guid entityGuid, EntityType entityType, ValidFlags validFlags)
        {
            Queries.Add((entityGuid, entityType, validFlags));
        }
    }
}
