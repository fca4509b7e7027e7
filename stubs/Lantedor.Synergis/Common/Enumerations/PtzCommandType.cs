// Stub (maker's library): the PTZ commands that are used; those that move the camera carry PtzActivity.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum PtzCommandType
    {
        [PtzActivity] ImmediateMove,
        [PtzActivity] MoveAbsolutePosition,
        [PtzActivity] MoveRelativePosition,
        [PtzActivity] MoveHomePosition,
        [PtzActivity] BackAndForth,
        [PtzActivity] SetPosition,
        [PtzActivity] ZoomIn,
        [PtzActivity] ZoomOut,
        [PtzActivity] GoToPreset,
        [PtzActivity] RunPattern,
        [PtzActivity] StartPresetTour,
        ManualFocus,
        ClosestFocus,
        GoToFocusCenterClearMotion,
        GoToFocusInfinity,
        SetExplicitLock,
        ClearExplicitLock,
        GetExplicitLock,
        ReleaseExplicitLock,
        Lock,
        Unlock
    }
}
