// Stand-in (media engine): a decoded video frame and the time it was recorded at.
using System;
using Lantedor.Video;

namespace Lantedor.Media.Events
{
    public class DecodedFrameReceivedEventArgs : FrameReceivedEventArgs
    {
        public DecodedFrameReceivedEventArgs(VideoFrame frameContent, DateTime frameTime)
        {
            FrameContent = frameContent;
            FrameTime = frameTime;
        }

        public VideoFrame FrameContent { get; }

        public DateTime FrameTime { get; }
    }
}
