// Stub (maker's library): one recorded sequence, from its start to its end.
using System;
using Lantedor.Media;

namespace Lantedor.StreamManagement.Playback.Managers
{
    public class Sequence : IDateTimeRange
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        public bool ContainsTime(DateTime time)
        {
            return time >= StartTime && time <= EndTime;
        }
    }
}
