// Stub (maker's library): the recorded sequences of one camera over the sources (archivers) that hold them.
// From each source's sequences and the time range asked, it keeps one source per stretch of time (the
// earlier sequence keeps its source until it ends; a later one that overlaps starts where it ends), the
// stretches in time order, and the points where playback has to switch from one source to the next.
using System;
using Lantedor.Media;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.StreamManagement.Playback.Managers
{
    public class PlaybackSequenceListCache<T> : IDisposable
    {
        public PlaybackSequenceListCache(string name)
        {
            SequencesBySourceSyncLock = new object();
            SequencesBySource = new SortedDictionary<IDateTimeRange, PlaybackSource<T>>(new RangeComparer());
            ArchiverSwitchInfos = new LinkedList<PlaybackSourceSwitch<T>>();
        }

        public LinkedList<PlaybackSourceSwitch<T>> ArchiverSwitchInfos { get; private set; }
        public SortedDictionary<IDateTimeRange, PlaybackSource<T>> SequencesBySource { get; private set; }
        public object SequencesBySourceSyncLock { get; private set; }

        public void ProcessNewData<TRange>(Dictionary<T, List<TRange>> sequences, IDateTimeRange requestedRange) where TRange : IDateTimeRange
        {
            ProcessNewData(sequences.ToDictionary(s => new PlaybackSource<T>(s.Key), s => s.Value), requestedRange);
        }

        public void ProcessNewData<TRange>(Dictionary<PlaybackSource<T>, List<TRange>> sequences, IDateTimeRange requestedRange) where TRange : IDateTimeRange
        {
            lock (SequencesBySourceSyncLock)
            {
                var ranges = sequences
                    .SelectMany(s => s.Value.Select(r => new { Start = Max(r.StartTime, requestedRange.StartTime), End = Min(r.EndTime, requestedRange.EndTime), Source = s.Key }))
                    .Concat(SequencesBySource.Select(s => new { Start = s.Key.StartTime, End = s.Key.EndTime, Source = s.Value }))
                    .Where(r => r.End > r.Start)
                    .OrderBy(r => r.Start).ThenByDescending(r => r.End)
                    .ToList();

                SequencesBySource.Clear();
                DateTime coveredUntil = DateTime.MinValue;
                foreach (var range in ranges)
                {
                    DateTime start = Max(range.Start, coveredUntil);
                    if (range.End <= start)
                        continue;
                    SequencesBySource.Add(new DateTimeRange(start, range.End), range.Source);
                    coveredUntil = range.End;
                }

                ArchiverSwitchInfos.Clear();
                KeyValuePair<IDateTimeRange, PlaybackSource<T>>? previous = null;
                foreach (var current in SequencesBySource)
                {
                    if (previous.HasValue && !previous.Value.Value.Equals(current.Value))
                    {
                        ArchiverSwitchInfos.AddLast(new PlaybackSourceSwitch<T>(previous.Value.Key.EndTime, previous.Value.Value, current.Value,
                            previous.Value.Key.EndTime, current.Key.StartTime));
                    }
                    previous = current;
                }
            }
        }

        public void Clear()
        {
            lock (SequencesBySourceSyncLock)
            {
                SequencesBySource.Clear();
                ArchiverSwitchInfos.Clear();
            }
        }

        public void Dispose()
        {
            Clear();
        }

        private static DateTime Max(DateTime a, DateTime b) { return a > b ? a : b; }
        private static DateTime Min(DateTime a, DateTime b) { return a < b ? a : b; }

        private class RangeComparer : IComparer<IDateTimeRange>
        {
            public int Compare(IDateTimeRange x, IDateTimeRange y)
            {
                int result = x.StartTime.CompareTo(y.StartTime);
                return result != 0 ? result : x.EndTime.CompareTo(y.EndTime);
            }
        }
    }
}
