// Stub (maker's library): the media host's time range, from a start time to an end time.
using System;

namespace Lantedor.Media
{
    public class DateTimeRange
    {
        public DateTimeRange(DateTime startTime, DateTime endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }
    }
}
