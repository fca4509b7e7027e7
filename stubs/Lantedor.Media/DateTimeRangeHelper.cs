// Stub (maker's library): merges the ranges of a list that touch or overlap, in place, in time order.
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Media
{
    public static class DateTimeRangeHelper
    {
        public static void CombineContinuousDateTimeRanges(List<IDateTimeRange> ranges, bool sortFirst)
        {
            List<IDateTimeRange> ordered = sortFirst ? ranges.OrderBy(r => r.StartTime).ToList() : new List<IDateTimeRange>(ranges);
            ranges.Clear();
            DateTimeRange current = null;
            foreach (IDateTimeRange range in ordered)
            {
                if (current != null && range.StartTime <= current.EndTime)
                {
                    if (range.EndTime > current.EndTime)
                        current.EndTime = range.EndTime;
                    continue;
                }
                current = new DateTimeRange(range);
                ranges.Add(current);
            }
        }
    }
}
