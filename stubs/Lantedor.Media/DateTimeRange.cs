// Stub (maker's library): the media host's time range, from a start time to an end time.
using System;

namespace Lantedor.Media
{
    public interface IDateTimeRange
    {
        DateTime StartTime { get; }
        DateTime EndTime { get; }
        bool ContainsTime(DateTime time);
    }

    public class DateTimeRange : IDateTimeRange
    {
        public DateTimeRange(DateTime startTime, DateTime endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        public DateTimeRange(IDateTimeRange range)
            : this(range.StartTime, range.EndTime)
        {
        }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        public TimeSpan SpanBetweenBoundaries
        {
            get { return EndTime - StartTime; }
        }

        /// <summary>True when the time is within the range, both ends included.</summary>
        public bool ContainsTime(DateTime time)
        {
            return time >= StartTime && time <= EndTime;
        }

        public override string ToString()
        {
            return string.Format("[{0:O} - {1:O}]", StartTime, EndTime);
        }
    }
}
