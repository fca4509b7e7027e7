// Stub (maker's library): internal media SDK type, a range of archive seen by a user, with the time it was seen within.
using System;

namespace Lantedor.Sdk.Media
{
    public class PlaybackRange
    {
        public PlaybackRange(DateTime startTime, DateTime endTime, DateTimeRange seenWithin)
        {
            StartTime = startTime;
            EndTime = endTime;
            SeenWithin = seenWithin;
        }

        public DateTime StartTime { get; private set; }
        public DateTime EndTime { get; private set; }
        public DateTimeRange SeenWithin { get; private set; }
    }
}
