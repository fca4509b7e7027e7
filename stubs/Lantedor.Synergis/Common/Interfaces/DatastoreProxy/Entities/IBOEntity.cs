// Stub (maker's library): what every directory entity has.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOEntity
    {
        Guid EntityGuid { get; }
        string Name { get; }
    }
}
