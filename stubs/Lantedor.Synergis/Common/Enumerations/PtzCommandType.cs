// Stub (maker's library): the PTZ commands a client sends to a camera.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum PtzCommandType
    {
        LockPtz,
        UnlockPtz,
    }
}
