// Stub (maker's library): a user as the directory holds it (PTZ priority and its overrides).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOUser : IBOEntity
    {
        byte SecurityLevel { get; }
        bool IsAdministrator { get; }
        IEnumerable<IPtzPriority> PtzPrioritiesRecursive { get; }
        byte GetSecurityLevelForCamera(Guid cameraId);
    }
}
