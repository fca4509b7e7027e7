// Stub (maker's library): the PTZ commands the directory knows.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum PtzCommandType
    {
        ZoomIn,
        ZoomOut,
        MoveRelativePosition,
        MoveAbsolutePosition,
        MoveHomePosition,
        SetPosition,
        ImmediateMove,
        BackAndForth,
        ManualFocus,
        ClosestFocus,
        GoToFocusInfinity,
        GoToFocusCenterClearMotion,
        Lock,
        Unlock,
        LockPtz,
        UnlockPtz,
        CameraLockPtz,
        CameraUnlockPtz,
        GetExplicitLock,
        SetExplicitLock,
        ReleaseExplicitLock,
        ClearExplicitLock,
    }
}
