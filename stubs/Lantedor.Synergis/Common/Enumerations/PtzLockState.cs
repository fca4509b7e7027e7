// Stub (maker's library): lock state of a PTZ camera.
// The agent writes NoLock, ExplicitLock, OverridableLockObjectsTracking and LimitedExplicitLock; a new camera
// record starts Unlocked; the directory data proxy reads Inactive and Locked. They are taken here as names of the
// same states: Unlocked and Inactive are NoLock (zero, which the proxy buffer reads as unlocked), and Locked is
// ExplicitLock (the state that sends PTZ Lock/Unlock to a camera of another role).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum PtzLockState
    {
        NoLock = 0,
        Unlocked = NoLock,
        Inactive = NoLock,
        ExplicitLock = 1,
        Locked = ExplicitLock,
        OverridableLockObjectsTracking = 2,
        LimitedExplicitLock = 3
    }
}
