// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.SdkMediaError, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media
{
    public enum SdkMediaError
    {
        None = 0,
        CacheIsInUse = 1
    }
}
