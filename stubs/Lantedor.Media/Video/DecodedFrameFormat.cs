// Stub (maker's library): the pixel format of a decoded video frame.
namespace Lantedor.Media.Video
{
    public enum DecodedFrameFormat
    {
        Unknown,
        Yuv420Planar,
        Yuv422Planar,
        Rgb32,
    }
}
