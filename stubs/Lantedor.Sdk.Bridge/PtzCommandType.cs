// Stub (maker's library): PTZ commands (same numbers in Lantedor.Sdk and Lantedor.Sdk.Bridge): PanTilt moves by (arg1, arg2), Zoom by arg1, Home goes back to 0.
namespace Lantedor.Sdk.Bridge
{
    public enum PtzCommandType { PanTilt = 0, Zoom = 1, Stop = 2, Home = 3 }
}
