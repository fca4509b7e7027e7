// Stand-in (server): the entities of the directory that a proxy reaches.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IEntityManager
    {
        IBOSystemConfiguration SystemConfiguration { get; }

        /// <summary>The entity of the given logical id, or null.</summary>
        T GetEntity<T>(int logicalId, bool useCache = true) where T : class;

        /// <summary>The entity of the given guid, or null.</summary>
        T GetEntity<T>(Guid entityGuid, bool useCache = true) where T : class;
    }
}
