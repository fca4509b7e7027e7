// Stub (maker's library): a user's PTZ priority on one entity (Task).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IPtzPriority
    {
        Guid Task { get; }
        int Priority { get; }
    }
}
