// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.DecodedFrameFormat, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media
{
    public enum DecodedFrameFormat
    {
        Unknown,
        Yuv420,
        Yuv422,
        Rgb32,
    }
}
