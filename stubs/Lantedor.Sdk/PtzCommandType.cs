// Stub (maker's library): the SDK's PTZ command type (same numbers in Lantedor.Sdk and Lantedor.Sdk.Bridge): PanTilt
// moves by (arg1, arg2), Zoom by arg1, Home goes back to 0. Its values are also converted from the directory's command
// type by number (EnumerationConverter).
namespace Lantedor.Sdk
{
    public enum PtzCommandType { PanTilt = 0, Zoom = 1, Stop = 2, Home = 3 }
}
