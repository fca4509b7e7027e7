// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.OverlayType, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media
{
    public enum OverlayType
    {
        None,
        Statistics,
        Status,
    }
}
