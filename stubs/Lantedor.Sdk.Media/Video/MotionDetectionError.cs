// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.Video.MotionDetectionError, same names and numbers (the converters cast).

namespace Lantedor.Sdk.Media.Video
{
    public enum MotionDetectionError
    {
        None = 0,
        NoMotionData = 1
    }
}
