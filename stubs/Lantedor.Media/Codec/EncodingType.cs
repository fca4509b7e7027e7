// Stub (maker's library): the video encodings the codec library knows.
namespace Lantedor.Codec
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
        Unknown = 10,
    }
}
