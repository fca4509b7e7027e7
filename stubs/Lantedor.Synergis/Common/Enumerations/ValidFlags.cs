// Stub (maker's library): which parts of an entity a directory change or query concerns.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    [Flags]
    public enum ValidFlags
    {
        None = 0,
        Entity = 1,
        PtzPriorities = 2,
        PtzIdleAction = 4,
        PtzCommandAuditLog = 8,
        SecurityPermissions = 16,
        PermissionValue = 32,
        AutoTrackingCapabilities = 64
    }
}
