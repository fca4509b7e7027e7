// Stub (maker's library): the PTZ commands the directory knows; those that move the camera carry PtzActivity.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum PtzCommandType
    {
        [PtzActivity] ZoomIn,
        [PtzActivity] ZoomOut,
        [PtzActivity] MoveRelativePosition,
        [PtzActivity] MoveAbsolutePosition,
        [PtzActivity] MoveHomePosition,
        [PtzActivity] SetPosition,
        [PtzActivity] ImmediateMove,
        [PtzActivity] BackAndForth,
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
        [PtzActivity] GoToPreset,
        [PtzActivity] RunPattern,
        [PtzActivity] StartPresetTour,
    }
}
