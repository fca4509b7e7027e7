// Stub (maker's library): internal media SDK type, a frame decoded by a video source filter.
using System;

namespace Lantedor.Sdk.Media
{
    public class FrameDecodedEventArgs : EventArgs
    {
        public FrameDecodedEventArgs(DecodedFrameContent decodedFrameContent, DateTime frameTime, bool isKeyFrame)
        {
            DecodedFrameContent = decodedFrameContent;
            FrameTime = frameTime;
            IsKeyFrame = isKeyFrame;
        }

        public DecodedFrameContent DecodedFrameContent { get; private set; }
        public DateTime FrameTime { get; private set; }
        public bool IsKeyFrame { get; private set; }
    }
}
