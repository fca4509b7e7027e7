// Stub (maker's library): internal media SDK type, a frame received from a stream.
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class FrameReceivedEventArgs : EventArgs
    {
        public FrameReceivedEventArgs(DateTime frameTime, bool isKeyFrame)
        {
            FrameTime = frameTime;
            IsKeyFrame = isKeyFrame;
        }

        public DateTime FrameTime { get; private set; }
        public bool IsKeyFrame { get; private set; }
    }
}
