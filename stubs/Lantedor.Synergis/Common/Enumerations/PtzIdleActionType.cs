// Stub (maker's library): what a PTZ camera does once idle. None and DoNothing name the same state.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum PtzIdleActionType
    {
        None = 0,
        DoNothing = None,
        GetPreset = 1,
        RunPattern = 2,
        RunPresetTour = 3
    }
}
