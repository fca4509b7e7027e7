// Stub (maker's library): the privilege a PTZ command needs: moves, zoom, focus and presets need PTZ control,
// taking an explicit lock needs the lock privilege; the other commands need none.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.VideoSurveillance.Interfaces.Ptz
{
    public static class PtzCommandTypeExtensions
    {
        public static Privilege? GetAssociatedPrivilege(this PtzCommandType command)
        {
            switch (command)
            {
                case PtzCommandType.SetExplicitLock:
                    return Privilege.LockPtz;
                case PtzCommandType.GetExplicitLock:
                case PtzCommandType.ReleaseExplicitLock:
                case PtzCommandType.ClearExplicitLock:
                case PtzCommandType.Lock:
                case PtzCommandType.Unlock:
                    return null;
                default:
                    return Privilege.PtzControl;
            }
        }
    }
}
