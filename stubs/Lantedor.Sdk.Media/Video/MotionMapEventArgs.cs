// Stub (maker's library): internal media SDK type, a motion map and its time.
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class MotionMapEventArgs : EventArgs
    {
        public MotionMapEventArgs(MotionMap motionMap, DateTime motionTime)
        {
            MotionMap = motionMap;
            MotionTime = motionTime;
        }

        public MotionMap MotionMap { get; private set; }
        public DateTime MotionTime { get; private set; }
    }
}
