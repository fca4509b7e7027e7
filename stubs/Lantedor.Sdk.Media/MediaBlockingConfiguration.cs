// Stub (maker's library): internal media SDK camera blocking: time ranges blocked by a user of a given level
// (1 is the highest level); a user of a lower level (higher number) does not see video inside such a range.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sdk.Media
{
    public class MediaBlockingConfiguration
    {
        readonly List<Tuple<DateTimeRange, byte>> m_blocks = new List<Tuple<DateTimeRange, byte>>();

        /// <summary>Blocks the range for users of a lower level than blockingUserLevel.</summary>
        public void Block(DateTime startTime, DateTime endTime, byte blockingUserLevel)
        {
            m_blocks.Add(Tuple.Create(new DateTimeRange(startTime, endTime), blockingUserLevel));
        }

        public bool IsBlocked(DateTime timestamp, byte userLevel)
        {
            return m_blocks.Any(b => b.Item1.ContainsTime(timestamp) && userLevel > b.Item2);
        }

        /// <summary>A user may block or unblock at a time that no block of a higher level covers.</summary>
        public bool CanBlockUnblock(DateTime timestamp, byte userLevel)
        {
            return !IsBlocked(timestamp, userLevel);
        }

        public void Merge(MediaBlockingConfiguration configuration)
        {
            if (configuration == null) throw new ArgumentNullException("configuration");
            m_blocks.AddRange(configuration.m_blocks.Where(b => !m_blocks.Any(m => m.Item2 == b.Item2 && m.Item1.StartTime == b.Item1.StartTime && m.Item1.EndTime == b.Item1.EndTime)).ToList());
        }
    }
}
