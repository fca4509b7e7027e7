// Stub (maker's library): internal media SDK time range (start and end, both inclusive).
using System;

namespace Lantedor.Sdk.Media
{
    public class DateTimeRange
    {
        public DateTimeRange()
        {
        }

        public DateTimeRange(DateTime startTime, DateTime endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        public bool ContainsTime(DateTime dateTime)
        {
            return dateTime >= StartTime && dateTime <= EndTime;
        }
    }
}
