// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.Video.EncodingType, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media.Video
{
    public enum EncodingType
    {
        None = 0,
        Mjpeg = 1,
        Mpeg4 = 2,
        H264 = 3,
        SmartSight = 4,
        Bosch = 5,
        Wavelet = 6,
        GeMpeg4 = 7,
        Jpeg2000 = 8,
        Mpeg2 = 9,
    }
}
