// Stub (maker's library): a point where playback changes source: the anchor time, the sources before and after
// it, where the earlier sequence ends and where the next one starts.
using System;
using Lantedor.Media;

namespace Lantedor.StreamManagement.Playback.Managers
{
    public class PlaybackSourceSwitch<T>
    {
        public PlaybackSourceSwitch(DateTime anchorTime, PlaybackSource<T> before, PlaybackSource<T> after, DateTime previousSequenceTime, DateTime nextSequenceTime)
        {
            AnchorTime = anchorTime;
            PlaybackSourceBeforeTime = before;
            PlaybackSourceAfterTime = after;
            PreviousSequenceTime = previousSequenceTime;
            NextSequenceTime = nextSequenceTime;
        }

        public DateTime AnchorTime { get; private set; }
        public DateTime NextSequenceTime { get; private set; }
        public PlaybackSource<T> PlaybackSourceAfterTime { get; private set; }
        public PlaybackSource<T> PlaybackSourceBeforeTime { get; private set; }
        public DateTime PreviousSequenceTime { get; private set; }

        public override string ToString()
        {
            return string.Format("{0:O}: {1} -> {2}", AnchorTime, PlaybackSourceBeforeTime, PlaybackSourceAfterTime);
        }
    }
}
