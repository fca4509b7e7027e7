// Stub (maker's library): internal media SDK type, time of the frame a player rendered.
using System;

namespace Lantedor.Sdk.Media
{
    public class FrameRenderedEventArgs : EventArgs
    {
        public FrameRenderedEventArgs(DateTime frameTime)
        {
            FrameTime = frameTime;
        }

        public DateTime FrameTime { get; set; }
    }
}
