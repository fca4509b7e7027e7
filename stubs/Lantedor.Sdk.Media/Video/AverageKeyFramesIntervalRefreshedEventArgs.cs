// Stub (maker's library): internal media SDK type, average interval between key frames.
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class AverageKeyFramesIntervalRefreshedEventArgs : EventArgs
    {
        public AverageKeyFramesIntervalRefreshedEventArgs(TimeSpan averageKeyFramesInterval)
        {
            AverageKeyFramesInterval = averageKeyFramesInterval;
        }

        public TimeSpan AverageKeyFramesInterval { get; private set; }
    }
}
