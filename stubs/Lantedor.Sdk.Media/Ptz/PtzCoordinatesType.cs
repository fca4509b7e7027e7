// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesType, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media.Ptz
{
    public enum PtzCoordinatesType
    {
        Absolute,
        Relative
    }
}
