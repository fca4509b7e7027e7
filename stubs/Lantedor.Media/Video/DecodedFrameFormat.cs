// Stub (maker's library): the pixel format of a decoded video frame.
namespace Lantedor.Media.Video
{
    public enum DecodedFrameFormat
    {
        Rgb32,
        Yuv420Planar,
        Yuv422Planar,
    }
}
