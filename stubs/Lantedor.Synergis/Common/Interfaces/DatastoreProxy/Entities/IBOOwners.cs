// Stub (maker's library): the roles that own an entity.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOOwners
    {
        Guid MasterRole { get; }
    }
}
