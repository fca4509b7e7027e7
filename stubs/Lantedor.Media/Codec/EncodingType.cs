// Stub (maker's library): the video encodings the codec library knows.
namespace Lantedor.Codec
{
    public enum EncodingType
    {
        None,
        Mjpeg,
        Mpeg4,
        H264,
        Unknown,
    }
}
