/*
 * Keeps the list of recorded time ranges for a camera and opens playback on whichever archiver
 * holds the requested time. A timeline query goes to the player adapter, and results come back in
 * pieces per archiver. On completion they are merged into a PlaybackSequenceListCache, flattened
 * into PlaybackSequencesList and announced through PlaybackSequenceListRetrieved. OpenSequence
 * picks the nearest sequence from that cache, and waits behind a query when the time lies outside
 * the cached data. While a query or an open is in flight, later ones are queued or held, then
 * released from the result and sequence-opened handlers, which run on the media thread.
 */
using Lantedor.Diagnostics;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Core;
using Lantedor.Media;
using Lantedor.MediaExtensions.Omnicast.OutOfProcessComponents;
using Lantedor.Media.Events;
using Lantedor.Omnicast.Sdk.Events;
using Lantedor.Omnicast.Sdk.Types;
using Lantedor.Utils;
using Lantedor.VideoSurveillance.StreamProvider.Playback.Common.Data;
using Lantedor.VideoSurveillance.StreamProvider.Playback.Common.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lantedor.MediaExtensions.Omnicast.Engine
{
    internal class OmnicastSequenceEngine
    {
        /// <summary>
        /// Value object for one open call, compared field by field so OpenSequence can tell a
        /// repeat of the in-flight request from a new one.
        /// </summary>
        private class OpenSequenceRequest
        {
            public readonly DateTime SpecifiedTime;

            public readonly Guid ArchiverGuid;

            public readonly bool IsForward;

            public readonly Guid CameraGuid;

            public OpenSequenceRequest(DateTime specifiedTime, Guid archiverGuid, bool isForward, Guid cameraGuid)
        {
            SpecifiedTime = specifiedTime;
            ArchiverGuid = archiverGuid;
            IsForward = isForward;
            CameraGuid = cameraGuid;
        }

        /// <summary>
        /// Reference equality short-cuts first; any other object is cast and compared through the
        /// typed overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            return Equals((OpenSequenceRequest)obj);
        }

            /// <summary>
            /// Two requests match only when time, archiver, direction and camera are all equal; a
            /// null other gives false.
            /// </summary>
            public bool Equals(OpenSequenceRequest other)
        {
            if (other != null && SpecifiedTime.Equals(other.SpecifiedTime) && ArchiverGuid.Equals(other.ArchiverGuid) && IsForward.Equals(other.IsForward))
            {
                return CameraGuid.Equals(other.CameraGuid);
            }
            return false;
        }

            /// <summary>
            /// Folds the same four fields that Equals compares, multiplying by 397 and XOR-ing at
            /// each step, so equal requests hash alike.
            /// </summary>
            public override int GetHashCode()
        {
            return ((SpecifiedTime.GetHashCode() * 397 ^ ArchiverGuid.GetHashCode()) * 397 ^ IsForward.GetHashCode()) * 397 ^ CameraGuid.GetHashCode();
        }
    }

        private readonly OmnicastVideoPlayerEngine m_engine;

        private readonly ILogger m_logger;

        private readonly List<IDateTimeRange> m_playbackSequenceRanges;

        private readonly OmnicastPlayerAdapter m_player;

        /// <summary>
        /// Sequences gathered per archiver source during the current query. Partial results add to
        /// it across callbacks, and it is cleared only when a new query starts.
        /// </summary>
        private readonly Dictionary<PlaybackSource<Uri>, List<Sequence>> m_tempResultsList = new Dictionary<PlaybackSource<Uri>, List<Sequence>>();

        /// <summary>
        /// Archivers whose sequence held no video, mapped to the UTC time they were excluded. On
        /// each completed query their results are dropped unless the exclusion has timed out.
        /// </summary>
        private readonly Dictionary<Guid, DateTime> m_archiversToRemoveFromSequenceList = new Dictionary<Guid, DateTime>();

        /// <summary>
        /// Ranges asked for while a query was in flight; one is dequeued and run after each
        /// completed result.
        /// </summary>
        private readonly Queue<IDateTimeRange> m_sequenceQueriesQueue;

        /// <summary>
        /// Fetched from the player on the first query after construction or Stop.
        /// </summary>
        private List<Guid> m_archiversGuid;

        /// <summary>
        /// Archiver of the last sequence handed to OpenSequenceArchiver; null until one is opened.
        /// </summary>
        private Guid? m_currentArchiver;

        /// <summary>
        /// Nearest archiver switch to the last rendered frame in the play direction, picked by
        /// FindArchiverSwitch and used by the non-forced path of CheckArchiverSwitch.
        /// </summary>
        private PlaybackSourceSwitch<Uri> m_currentArchiverSwitch;

        private bool m_delayedSetTimeLineRange;

        /// <summary>
        /// Widened range of the last query issued. Until one is issued, query results are ignored.
        /// </summary>
        private IDateTimeRange m_lastRequest;

        /// <summary>
        /// Time to seek to once the next query completes; set when an open has to wait for fresh
        /// sequence data.
        /// </summary>
        private DateTime? m_openSequenceAfterTimelineRangeSet;

        private PlaybackSequenceListCache<Uri> m_playbackSequenceListCache;

        /// <summary>
        /// Time passed to InternalSeek once the player reports the sequence opened.
        /// </summary>
        private DateTime m_seekTimeAfterOpenSequence;

        private bool m_sequenceOpened;

        private bool m_isQueryingTimelineRange;

        private IDateTimeRange m_currentRange;

        /// <summary>
        /// Specific time of the last boundary query. It lets OpenSequence avoid reissuing the same
        /// ±30 minute query for a time it already asked about.
        /// </summary>
        private DateTime? m_lastBoundaryQuerySpecificTime;

        /// <summary>
        /// Open request the player is still working on; cleared when the sequence-opened callback
        /// arrives or the connection closes.
        /// </summary>
        private OpenSequenceRequest m_currentOpenSequenceRequest;

        /// <summary>
        /// Latest request that arrived while another was in flight. A newer one overwrites it, so
        /// only the most recent is replayed.
        /// </summary>
        private OpenSequenceRequest m_nextOpenSequenceRequest;

        public bool PlaybackStreamStarted { get; set; }

        public IDateTimeRange TimeLineRange { get; private set; }

        /// <summary>
        /// Returns a new list each call, so callers can enumerate it while the result handler
        /// clears and refills the backing list.
        /// </summary>
        public List<IDateTimeRange> PlaybackSequencesList => new List<IDateTimeRange>(m_playbackSequenceRanges);

        /// <summary>
        /// Raised with a copy of the merged ranges after every completed query, and also from Stop
        /// and on proxy logon failure while a query is in flight.
        /// </summary>
        public event EventHandler<PlaybackSequenceListRetrievedEventArgs> PlaybackSequenceListRetrieved;

        internal OmnicastSequenceEngine(OmnicastVideoPlayerEngine engine, OmnicastPlayerAdapter player)
        {
            m_engine = engine;
            m_player = player;
            m_sequenceQueriesQueue = new Queue<IDateTimeRange>();
            m_playbackSequenceRanges = new List<IDateTimeRange>();
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
        }

        /// <summary>
        /// Mirrors Stop's cleanup and also disposes the logger, so the instance must not be used
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            m_sequenceQueriesQueue.Clear();
            m_playbackSequenceListCache?.Dispose();
            m_player.AsyncSequenceOpened -= OnAsynchSequenceOpened;
            m_player.SequenceQueryResultReceived -= OnSequenceQueryResultReceived;
            PlaybackSequenceListRetrieved -= OnSequenceListRetrievedAfterResetTimeLine;
            m_logger.Dispose();
        }

        /// <summary>
        /// Runs a timeline query that was put off until the proxy logged on; the flag is cleared
        /// after the query starts.
        /// </summary>
        public void OnProxyLoggedOn()
        {
            m_engine.MediaContext.ExecuteOnMediaThread(delegate
            {
                if (m_delayedSetTimeLineRange)
                {
                    BeginPopulateBufferBoundaries(TimeLineRange);
                    m_delayedSetTimeLineRange = false;
                }
            });
        }

        /// <summary>
        /// When a query is pending and logon fails, listeners receive the current list rather than
        /// waiting for results that will not come.
        /// </summary>
        public void OnProxyLogOnFailed()
        {
            m_engine.MediaContext.ExecuteOnMediaThread(delegate
            {
                if (m_isQueryingTimelineRange)
                {
                    InvokePlaybackSequenceListRetrieved();
                }
            });
        }

        /// <summary>
        /// Completes the open handshake. It frees the in-flight slot, replays any held request, and
        /// otherwise either starts playback or handles a sequence with no video.
        /// </summary>
        private void OnAsynchSequenceOpened(object sender, AsyncSequenceOpenedEventArgs e)
        {
            m_engine.MediaContext.ExecuteOnMediaThread(delegate
            {
                m_logger.TraceInformation("OnAsynchSequenceOpened>>");
                // Clearing this first lets the OpenSequence call below go through instead of being
                // held again.
                m_currentOpenSequenceRequest = null;
                if (m_nextOpenSequenceRequest != null)
                {
                    OpenSequence(m_nextOpenSequenceRequest.SpecifiedTime, m_nextOpenSequenceRequest.ArchiverGuid, m_nextOpenSequenceRequest.IsForward, m_nextOpenSequenceRequest.CameraGuid);
                    m_nextOpenSequenceRequest = null;
                }
                else if (!m_engine.IsPlayingLiveStream)
                {
                    // A fresh open means the stream has not started yet;
                    // ResetAfterConnectionClosed checks this to decide whether to exclude the
                    // archiver.
                    PlaybackStreamStarted = false;
                    if (e.ContainsVideo)
                    {
                        m_logger.TraceInformation("\tSequence is opened, Internalseek being called. (seekTime=" + m_seekTimeAfterOpenSequence.ToLogTime(includeSeconds: true) + ")");
                        m_sequenceOpened = true;
                        m_engine.ErrorDetails = null;
                        // Player state follows the engine's pause and speed settings before
                        // seeking to the time that was asked for.
                        if (m_engine.IsPaused)
                        {
                            m_engine.State = PlayerState.Paused;
                        }
                        else if (m_engine.PlaySpeed.IsReverse)
                        {
                            m_engine.State = PlayerState.ReversePlay;
                        }
                        else
                        {
                            m_engine.State = PlayerState.Playing;
                        }
                        m_engine.InternalSeek(m_seekTimeAfterOpenSequence);
                    }
                    else
                    {
                        // A sequence without video excludes the current archiver and arranges a
                        // seek to the same time after the list is rebuilt. Retrying needs either a
                        // query already running, whose completion will do the work, or more than
                        // one archiver in the gathered results.
                        bool canRetry = false;
                        bool retryNow = false;
                        if (m_currentArchiver.HasValue)
                        {
                            m_archiversToRemoveFromSequenceList[m_currentArchiver.Value] = DateTime.UtcNow;
                            m_openSequenceAfterTimelineRangeSet = m_seekTimeAfterOpenSequence;
                            canRetry = (m_isQueryingTimelineRange || m_tempResultsList.Count > 1);
                            retryNow = !m_isQueryingTimelineRange;
                        }
                        if (canRetry)
                        {
                            if (retryNow)
                            {
                                m_logger.TraceInformation("\tSequence does not contain video. Retrying with the next archiver in the list.");
                                // Replays an empty completed result. The handler then rebuilds the
                                // cache without the excluded archiver and runs the pending seek,
                                // which can land on another archiver.
                                OnSequenceQueryResultReceived(null, new SequenceResultsEventArgs(completed: true, new List<SequenceResult>()));
                            }
                            else
                            {
                                m_logger.TraceInformation("\tSequence does not contain video. Waiting for the sequence list to refresh and retry again.");
                            }
                        }
                        else
                        {
                            m_logger.TraceInformation("\tSequence does not contain video.");
                            // With no archiver known, or only one archiver and no query pending,
                            // there is nothing else to try.
                            m_engine.State = PlayerState.NoVideoSequenceAvailable;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// One-shot handler added by ResetAfterConnectionClosed. It unsubscribes itself and
        /// re-seeks to the last rendered frame once the fresh list arrives.
        /// </summary>
        private void OnSequenceListRetrievedAfterResetTimeLine(object sender, EventArgs e)
        {
            m_engine.MediaContext.ExecuteOnMediaThread(delegate
            {
                m_logger.TraceInformation("OnSequenceListRetrievedAfterResetTimeLine. Seeking at {0}", m_engine.LastRenderedFrameTime.ToLogTime(includeSeconds: true));
                PlaybackSequenceListRetrieved -= OnSequenceListRetrievedAfterResetTimeLine;
                m_engine.Seek(m_engine.LastRenderedFrameTime, m_engine.LastGeneration);
            });
        }

        /// <summary>
        /// Collects sequence results per archiver. On the completed call it rebuilds the cache, the
        /// flat range list and the archiver switch, then starts any queued query and any pending
        /// seek. Results before the first query are ignored because m_lastRequest is still null.
        /// </summary>
        private void OnSequenceQueryResultReceived(object sender, SequenceResultsEventArgs sequenceResultsEventArgs)
        {
            m_engine.MediaContext.ExecuteOnMediaThread(delegate
            {
                // A completed result ends the in-flight flag, so OpenSequence and
                // BeginPopulateBufferBoundaries can issue new queries.
                if (sequenceResultsEventArgs.Completed)
                {
                    m_isQueryingTimelineRange = false;
                }
                if (m_lastRequest != null)
                {
                    try
                    {
                        StringBuilder detailsBuilder = new StringBuilder();
                        Uri uri = null;
                        foreach (SequenceResult result in sequenceResultsEventArgs.Results)
                        {
                            Sequence sequence = new Sequence
                            {
                                StartTime = result.StartTime,
                                EndTime = result.EndTime
                            };
                            // Archiver ids become URIs so they can key PlaybackSource entries;
                            // GetGuidFromUri reverses this.
                            uri = GetUriFromArchiverGuid(result.Archiver);
                            PlaybackSource<Uri> source = new PlaybackSource<Uri>(uri);
                            if (!m_tempResultsList.ContainsKey(source))
                            {
                                m_tempResultsList.Add(source, new List<Sequence>());
                            }
                            detailsBuilder.AppendFormat("Range retrieved: {0}, for archiver: {1}\r\n", sequence, result.Archiver);
                            m_tempResultsList[source].Add(sequence);
                        }
                        m_logger.Trace(LogSeverity.Information, new TraceEntry
                        {
                            Message = $"OnSequenceQueryResultReceived>> Completed: {sequenceResultsEventArgs.Completed}, Number of results: {sequenceResultsEventArgs.Results.Count}, Archiver: {((uri == null) ? "null" : uri.ToString())}",
                            DetailedMessage = detailsBuilder.ToString()
                        });
                    }
                    finally
                    {
                        // Runs in finally so the cache is still rebuilt when building the log text
                        // throws.
                        if (sequenceResultsEventArgs.Completed)
                        {
                            if (m_archiversToRemoveFromSequenceList.Count > 0)
                            {
                                // Iterates a copy because entries are removed from the dictionary
                                // inside the loop, which would break enumeration of the original.
                                foreach (KeyValuePair<Guid, DateTime> removedArchiver in m_archiversToRemoveFromSequenceList.ToDictionary((KeyValuePair<Guid, DateTime> r) => r.Key, (KeyValuePair<Guid, DateTime> r) => r.Value))
                                {
                                    // A timeout of zero keeps an exclusion forever. Otherwise,
                                    // with a timeout of 60000 ms, an archiver excluded 90 s ago is
                                    // re-enabled and keeps its results, while one excluded 30 s
                                    // ago has its results dropped.
                                    if (MediaPlayerStaticConfiguration.Default.OmnicastInvalidSourceTimeout != 0 && (DateTime.UtcNow - removedArchiver.Value).TotalMilliseconds > (double)MediaPlayerStaticConfiguration.Default.OmnicastInvalidSourceTimeout)
                                    {
                                        m_logger.TraceInformation("Re-enabling the source {0} in the PlaybackSequenceListCache.", removedArchiver.Key);
                                        m_archiversToRemoveFromSequenceList.Remove(removedArchiver.Key);
                                    }
                                    else
                                    {
                                        m_logger.TraceInformation("Removing the source {0} from the PlaybackSequenceListCache.", removedArchiver.Key);
                                        m_tempResultsList.Remove(new PlaybackSource<Uri>(GetUriFromArchiverGuid(removedArchiver.Key)));
                                    }
                                }
                            }
                            m_playbackSequenceListCache.Clear();
                            // The cache gets a copy of the gathered results together with the
                            // range they were queried for, then the switch nearest the last
                            // rendered frame is chosen.
                            m_playbackSequenceListCache.ProcessNewData(m_tempResultsList.ToDictionary((KeyValuePair<PlaybackSource<Uri>, List<Sequence>> r) => r.Key, (KeyValuePair<PlaybackSource<Uri>, List<Sequence>> r) => r.Value), m_lastRequest);
                            FindArchiverSwitch(m_engine.LastRenderedFrameTime);
                        }
                    }
                    if (!sequenceResultsEventArgs.Completed)
                    {
                        return;
                    }
                    // The flat list is rebuilt from the cache's sequences, then adjoining ranges
                    // are merged before listeners see it.
                    m_playbackSequenceRanges.Clear();
                    foreach (Sequence cachedSequence in m_playbackSequenceListCache.SequencesBySource.Keys)
                    {
                        m_playbackSequenceRanges.Add(new DateTimeRange(cachedSequence));
                    }
                    if (m_logger.IsDebugEnabled)
                    {
                        m_logger.TraceDebug("PlaybackSequence ranges is now:\n" + m_playbackSequenceRanges.Select((IDateTimeRange x) => "Start:" + x.StartTime.ToLogTime(includeSeconds: true) + " End:" + x.EndTime.ToLogTime(includeSeconds: true)).StringJoin("\n"));
                    }
                    DateTimeRangeHelper.CombineContinuousDateTimeRanges(m_playbackSequenceRanges, true);
                    InvokePlaybackSequenceListRetrieved();
                    if (m_sequenceQueriesQueue.Count > 0)
                    {
                        // Started after the flag was cleared at the top of this handler, so the
                        // dequeued range is queried now instead of being queued again.
                        BeginPopulateBufferBoundaries(m_sequenceQueriesQueue.Dequeue());
                    }
                    // Runs the seek that OpenSequence or the no-video path deferred until fresh
                    // data arrived, then forgets it.
                    if (m_openSequenceAfterTimelineRangeSet.HasValue)
                    {
                        m_engine.Seek(m_openSequenceAfterTimelineRangeSet.Value, m_engine.LastGeneration, Guid.Empty);
                        m_openSequenceAfterTimelineRangeSet = null;
                    }
                }
            });
        }

        /// <summary>
        /// Stop runs first so a repeated Initialize does not leave double subscriptions or an old
        /// cache. The timeline defaults to the last hour in UTC.
        /// </summary>
        public void Initialize(string friendlyName)
        {
            Stop();
            m_playbackSequenceListCache = new PlaybackSequenceListCache<Uri>("Omnicast Extension" + friendlyName);
            TimeLineRange = new DateTimeRange(DateTime.UtcNow - TimeSpan.FromHours(1.0), DateTime.UtcNow);
            m_player.AsyncSequenceOpened += OnAsynchSequenceOpened;
            m_player.SequenceQueryResultReceived += OnSequenceQueryResultReceived;
        }

        /// <summary>
        /// Reports whether a frame left the range it was last in. If the frame is still in the
        /// cached range, the answer is false at once. Otherwise the containing range is looked up,
        /// and it counts as a change unless the new range contains the old one. For example, after
        /// a merge turns 10:00–10:30 into 10:00–11:00, a frame at 10:45 is not a change. A frame in
        /// no range, or the first frame seen, is a change.
        /// </summary>
        public bool IsSequenceChange(DateTime timestamp)
        {
            if (m_currentRange != null && m_currentRange.ContainsTime(timestamp))
            {
                return false;
            }
            IDateTimeRange currentRange = m_currentRange;
            m_currentRange = PlaybackSequencesList.FirstOrDefault((IDateTimeRange x) => x.ContainsTime(timestamp));
            if (m_currentRange == null)
            {
                m_logger.TraceDebug("OmnicastPlayer returned a frame outside its sequence list (" + timestamp.ToLogTime(includeSeconds: true) + ")");
                return true;
            }
            if (currentRange != null)
            {
                return !m_currentRange.ContainsRange(currentRange);
            }
            return true;
        }

        /// <summary>
        /// Same lookup as IsSequenceChange without touching the cached range; null when no range
        /// contains the time.
        /// </summary>
        public IDateTimeRange GetSequence(DateTime timestamp)
        {
            return PlaybackSequencesList.FirstOrDefault((IDateTimeRange x) => x.ContainsTime(timestamp));
        }

        /// <summary>
        /// Drops the in-flight open and queries the same timeline again. If playback never started
        /// on the current archiver, that archiver is excluded and the original seek time is kept
        /// for after the refresh. The one-shot subscription re-seeks to the last rendered frame
        /// once the new list is raised.
        /// </summary>
        public void ResetAfterConnectionClosed()
        {
            m_currentOpenSequenceRequest = null;
            if (!PlaybackStreamStarted && m_currentArchiver.HasValue)
            {
                m_archiversToRemoveFromSequenceList[m_currentArchiver.Value] = DateTime.UtcNow;
                m_openSequenceAfterTimelineRangeSet = m_seekTimeAfterOpenSequence;
            }
            // A fresh range is built from TimeLineRange, so the one-second widening in
            // BeginPopulateBufferBoundaries is applied to that copy.
            SetTimeLineRange(TimeLineRange.StartTime, TimeLineRange.EndTime);
            PlaybackSequenceListRetrieved += OnSequenceListRetrievedAfterResetTimeLine;
        }

        public void SetTimeLineRange(DateTime begin, DateTime end)
        {
            m_logger.TraceInformation("SetTimeLineRange(begin = {0}, end = {1}", begin.ToLogTime(includeSeconds: true), end.ToLogTime(includeSeconds: true));
            BeginPopulateBufferBoundaries(new DateTimeRange(begin, end));
        }

        /// <summary>
        /// Listeners waiting on an in-flight query get the just-cleared, empty list, and the flag
        /// is reset so the next query is not queued.
        /// </summary>
        public void Stop()
        {
            m_sequenceOpened = false;
            m_playbackSequenceRanges.Clear();
            if (m_isQueryingTimelineRange)
            {
                this.PlaybackSequenceListRetrieved.Raise(this, new PlaybackSequenceListRetrievedEventArgs(PlaybackSequencesList));
                m_isQueryingTimelineRange = false;
            }
            m_archiversGuid = null;
            PlaybackSequenceListRetrieved -= OnSequenceListRetrievedAfterResetTimeLine;
            m_player.AsyncSequenceOpened -= OnAsynchSequenceOpened;
            m_player.SequenceQueryResultReceived -= OnSequenceQueryResultReceived;
            m_playbackSequenceListCache?.Dispose();
        }

        /// <summary>
        /// Clearing the pending seek and current switch stops the result handler and
        /// CheckArchiverSwitch from seeking back into playback; the next OpenSequence reopens a
        /// sequence.
        /// </summary>
        public void SwitchToLive()
        {
            m_openSequenceAfterTimelineRangeSet = null;
            m_currentArchiverSwitch = null;
            m_sequenceOpened = false;
        }

        /// <summary>
        /// Starts a sequence query or queues it if one is already running. The specific time is
        /// recorded even when queued, and a dequeued run passes none, which resets it to null.
        /// </summary>
        internal void BeginPopulateBufferBoundaries(IDateTimeRange range, DateTime? specificTime = null)
        {
            try
            {
                m_lastBoundaryQuerySpecificTime = specificTime;
                if (m_isQueryingTimelineRange)
                {
                    m_sequenceQueriesQueue.Enqueue(range);
                    return;
                }
                // TimeLineRange is built before the shift below, so it keeps the range that was
                // asked for.
                TimeLineRange = new DateTimeRange(range);
                if (m_archiversGuid == null)
                {
                    m_archiversGuid = m_player.ArchiversList;
                }
                // Widens the query by one second at the start on the passed range object itself;
                // 10:00:00–11:00:00 is sent as 09:59:59–11:00:00.
                range.StartTime -= TimeSpan.FromSeconds(1.0);
                m_lastRequest = range;
                m_isQueryingTimelineRange = true;
                m_tempResultsList.Clear();
                m_logger.TraceInformation("Executing sequence query with range: {0}", range);
                m_player.SetTimeLineRange(range.StartTime, range.EndTime);
            }
            catch (Exception e)
            {
                // Clears the flag so a failed start does not leave every later query stuck in the
                // queue.
                m_isQueryingTimelineRange = false;
                m_logger.TraceWarning(e, "The timeline could not be set due to an exception.");
            }
        }

        /// <summary>
        /// Decides whether playback must jump to another archiver and seeks there when it does. The
        /// forced path scans every switch; the normal path tests only the switch chosen by
        /// FindArchiverSwitch. States other than Playing and ReversePlay return false. When no
        /// archiver is current, the nullable comparison with the target is true, so the switch is
        /// taken.
        /// </summary>
        internal bool CheckArchiverSwitch(DateTime currentFrameTime, bool forceSwitchIfDataPresent)
        {
            if (forceSwitchIfDataPresent)
            {
                switch (m_engine.State)
                {
                    case PlayerState.Playing:
                        {
                            // Forward: takes the first switch, from the start of the list, whose
                            // anchor is at or after the frame and leads to a different archiver,
                            // and seeks to the next sequence's time.
                            for (LinkedListNode<PlaybackSourceSwitch<Uri>> switchNode = m_playbackSequenceListCache.ArchiverSwitchInfos.First; switchNode != null; switchNode = switchNode.Next)
                            {
                                Guid nextArchiver = GetGuidFromUri(switchNode.Value.PlaybackSourceAfterTime.Location);
                                if (switchNode.Value.AnchorTime >= currentFrameTime && m_currentArchiver != nextArchiver)
                                {
                                    m_logger.TraceInformation("\tAnchor time exceeded, switching of archiver to {0}, at time: {1}", nextArchiver, switchNode.Value.NextSequenceTime.ToString("HH:mm:ss.ffff"));
                                    m_engine.Seek(switchNode.Value.NextSequenceTime, m_engine.LastGeneration, nextArchiver);
                                    return true;
                                }
                            }
                            break;
                        }
                    case PlayerState.ReversePlay:
                        {
                            // Reverse: scans from the end for an anchor before the frame whose
                            // earlier source differs, and seeks to the previous sequence's time.
                            for (LinkedListNode<PlaybackSourceSwitch<Uri>> switchNode = m_playbackSequenceListCache.ArchiverSwitchInfos.Last; switchNode != null; switchNode = switchNode.Previous)
                            {
                                Guid previousArchiver = GetGuidFromUri(switchNode.Value.PlaybackSourceBeforeTime.Location);
                                if (switchNode.Value.AnchorTime < currentFrameTime && m_currentArchiver != previousArchiver)
                                {
                                    m_logger.TraceInformation("\tAnchor time exceeded, switching of archiver to {0}, at time: {1}", previousArchiver, switchNode.Value.PreviousSequenceTime.ToString("HH:mm:ss.ffff"));
                                    m_engine.Seek(switchNode.Value.PreviousSequenceTime, m_engine.LastGeneration, previousArchiver);
                                    return true;
                                }
                            }
                            break;
                        }
                }
            }
            else
            {
                if (m_currentArchiverSwitch == null)
                {
                    return false;
                }
                switch (m_engine.State)
                {
                    case PlayerState.Playing:
                        {
                            Guid nextArchiver = GetGuidFromUri(m_currentArchiverSwitch.PlaybackSourceAfterTime.Location);
                            // Forward playback switches once the frame has reached or passed the
                            // anchor.
                            if (m_currentArchiverSwitch.AnchorTime <= currentFrameTime && m_currentArchiver != nextArchiver)
                            {
                                m_logger.TraceInformation("\tAnchor time exceeded, switching of archiver to {0}, at time: {1}", nextArchiver, m_currentArchiverSwitch.NextSequenceTime.ToString("HH:mm:ss.ffff"));
                                m_engine.Seek(m_currentArchiverSwitch.NextSequenceTime, m_engine.LastGeneration, nextArchiver);
                                return true;
                            }
                            break;
                        }
                    case PlayerState.ReversePlay:
                        {
                            Guid previousArchiver = GetGuidFromUri(m_currentArchiverSwitch.PlaybackSourceBeforeTime.Location);
                            // Reverse playback switches once the frame has moved back to or before
                            // the anchor.
                            if (m_currentArchiverSwitch.AnchorTime >= currentFrameTime && m_currentArchiver != previousArchiver)
                            {
                                m_logger.TraceInformation("\tAnchor time exceeded, switching of archiver to {0}, at time: {1}", previousArchiver, m_currentArchiverSwitch.PreviousSequenceTime.ToString("HH:mm:ss.ffff"));
                                m_engine.Seek(m_currentArchiverSwitch.PreviousSequenceTime, m_engine.LastGeneration, previousArchiver);
                                return true;
                            }
                            break;
                        }
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the switch nearest to frameTime in the play direction. Forward walks from the last
        /// node back and stops at the first anchor earlier than the frame, keeping the smallest gap
        /// among anchors at or after it. Reverse walks from the first node and stops at the first
        /// anchor later than the frame. No candidate leaves the switch null.
        /// </summary>
        internal void FindArchiverSwitch(DateTime frameTime)
        {
            if (m_engine.PlaySpeed.IsForward)
            {
                LinkedListNode<PlaybackSourceSwitch<Uri>> switchNode = m_playbackSequenceListCache.ArchiverSwitchInfos.Last;
                LinkedListNode<PlaybackSourceSwitch<Uri>> closestNode = null;
                TimeSpan closestDistance = TimeSpan.MaxValue;
                for (; switchNode != null; switchNode = switchNode.Previous)
                {
                    if (switchNode.Value.AnchorTime < frameTime)
                    {
                        break;
                    }
                    TimeSpan distance = switchNode.Value.AnchorTime - frameTime;
                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        closestNode = switchNode;
                    }
                }
                m_currentArchiverSwitch = ((closestNode != null) ? closestNode.Value : null);
            }
            else
            {
                LinkedListNode<PlaybackSourceSwitch<Uri>> switchNode = m_playbackSequenceListCache.ArchiverSwitchInfos.First;
                LinkedListNode<PlaybackSourceSwitch<Uri>> closestNode = null;
                TimeSpan closestDistance = TimeSpan.MaxValue;
                for (; switchNode != null; switchNode = switchNode.Next)
                {
                    if (switchNode.Value.AnchorTime > frameTime)
                    {
                        break;
                    }
                    TimeSpan distance = frameTime - switchNode.Value.AnchorTime;
                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        closestNode = switchNode;
                    }
                }
                m_currentArchiverSwitch = ((closestNode != null) ? closestNode.Value : null);
            }
            if (m_currentArchiverSwitch != null)
            {
                m_logger.TraceInformation("New archiver switch: {0}", m_currentArchiverSwitch);
            }
        }

        /// <summary>
        /// Opens playback near specifiedTime. A repeat of the in-flight request is ignored, and a
        /// different one is held until the player answers. Times outside the cached data trigger a
        /// ±30 minute query and wait for it. Otherwise the nearest sequence is opened, on the given
        /// archiver or any archiver when it is Guid.Empty. Returns false only when nothing needed
        /// opening: the same archiver already has an open sequence and the player is neither closed
        /// nor stopped.
        /// </summary>
        internal bool OpenSequence(DateTime specifiedTime, Guid archiverGuid, bool isForward, Guid cameraGuid)
        {
            OpenSequenceRequest openSequenceRequest = new OpenSequenceRequest(specifiedTime, archiverGuid, isForward, cameraGuid);

            if (m_currentOpenSequenceRequest != null && m_currentOpenSequenceRequest.Equals(openSequenceRequest))
            {
                return true;
            }
            if (m_currentOpenSequenceRequest != null)
            {
                m_nextOpenSequenceRequest = openSequenceRequest;
                return true;
            }
            m_seekTimeAfterOpenSequence = specifiedTime;
            m_logger.TraceInformation("OpenSequence>> SpecifiedTime: {0}, Archiver guid: {1}", specifiedTime.ToLogTime(), archiverGuid);
            if (!m_playbackSequenceListCache.CurrentDataRange.ContainsTime(specifiedTime))
            {
                DateTime? lastBoundaryQuerySpecificTime = m_lastBoundaryQuerySpecificTime;
                DateTime requestedTime = specifiedTime;
                // Skips the query when the last boundary query was for this exact time; for
                // example, 12:00 asks once for 11:30–12:30.
                if (lastBoundaryQuerySpecificTime != requestedTime)
                {
                    BeginPopulateBufferBoundaries(new DateTimeRange(specifiedTime.AddMinutes(-30.0), specifiedTime.AddMinutes(30.0)), specifiedTime);
                }
                if (m_isQueryingTimelineRange)
                {
                    // The result handler seeks to this time after the query completes.
                    m_openSequenceAfterTimelineRangeSet = specifiedTime;
                    return true;
                }
            }
            PlaybackState state = m_player.State;
            KeyValuePair<Sequence, PlaybackSource<Uri>>? closestBoundaries = GetClosestBoundaries(specifiedTime, isForward, archiverGuid);
            if (!closestBoundaries.HasValue)
            {
                m_logger.TraceInformation("\tDid not find bounds for the specified parameters. Changing to NoVideoSequenceAvailable.");
                m_engine.State = PlayerState.NoVideoSequenceAvailable;
                return true;
            }
            Uri location = closestBoundaries.Value.Value.Location;
            Guid closestArchiver = GetGuidFromUri(location);
            bool archiverChanged = false;
            // Moving to another archiver closes the current sequence first and forces a reopen
            // below.
            if (m_currentArchiver.HasValue && closestArchiver != m_currentArchiver.Value)
            {
                m_sequenceOpened = false;
                m_player.CloseSequence();
                archiverChanged = true;
            }
            if (state == PlaybackState.Closed || state == PlaybackState.Stopped || archiverChanged || !m_sequenceOpened)
            {
                DateTime startTime = closestBoundaries.Value.Key.StartTime;
                DateTime endTime = closestBoundaries.Value.Key.EndTime;
                // Sequences longer than a day are opened as a one-day window starting at the
                // requested time, ending no later than the sequence end. A three-day sequence
                // asked for at its tenth hour opens from that hour to 24 hours later.
                if (closestBoundaries.Value.Key.EndTime - closestBoundaries.Value.Key.StartTime > TimeSpan.FromDays(1.0))
                {
                    startTime = specifiedTime;
                    endTime = specifiedTime + TimeSpan.FromDays(1.0);
                    if (endTime > closestBoundaries.Value.Key.EndTime)
                    {
                        endTime = closestBoundaries.Value.Key.EndTime;
                    }
                }
                location = closestBoundaries.Value.Value.Location;
                m_currentArchiver = GetGuidFromUri(location);
                // Recording the request before calling the player makes any open call arriving
                // before the callback be held or ignored.
                m_currentOpenSequenceRequest = openSequenceRequest;
                m_player.OpenSequenceArchiver(cameraGuid, m_currentArchiver.Value, startTime, endTime);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the archiver id back from the URI host that GetUriFromArchiverGuid wrote; a host
        /// that is not a Guid makes the Guid constructor throw.
        /// </summary>
        private static Guid GetGuidFromUri(Uri uri)
        {
            return new Guid(uri.Host);
        }

        private static Uri GetUriFromArchiverGuid(Guid archiverGuid)
        {
            return new Uri($"omnp://{archiverGuid:D}");
        }

        /// <summary>
        /// Finds the nearest cached sequence in the play direction, optionally limited to one
        /// archiver. Forward keeps sequences ending after the time and takes the smallest EndTime
        /// gap; reverse keeps those starting before it and takes the smallest StartTime gap.
        /// Forward at 10:00 with 09:00–10:30 and 10:10–12:00 picks the first (30 min against 2 h).
        /// Ties keep the earlier item, and no candidate gives null.
        /// </summary>
        private KeyValuePair<Sequence, PlaybackSource<Uri>>? GetClosestBoundaries(DateTime specifiedTime, bool isForward, Guid archiverGuid)
        {
            IEnumerable<KeyValuePair<Sequence, PlaybackSource<Uri>>> source = ((!(archiverGuid == Guid.Empty)) ? m_playbackSequenceListCache.SequencesBySource.Where((KeyValuePair<Sequence, PlaybackSource<Uri>> pair) => archiverGuid == GetGuidFromUri(pair.Value.Location)) : m_playbackSequenceListCache.SequencesBySource.AsEnumerable());
            IEnumerable<KeyValuePair<Sequence, PlaybackSource<Uri>>> candidates = isForward ? source.Where((KeyValuePair<Sequence, PlaybackSource<Uri>> pair) => pair.Key.EndTime > specifiedTime) : source.Where((KeyValuePair<Sequence, PlaybackSource<Uri>> pair) => pair.Key.StartTime < specifiedTime);
            TimeSpan closestDistance = TimeSpan.MaxValue;
            KeyValuePair<Sequence, PlaybackSource<Uri>>? result = null;
            foreach (KeyValuePair<Sequence, PlaybackSource<Uri>> item in candidates)
            {
                TimeSpan distance = isForward ? (item.Key.EndTime - specifiedTime) : (specifiedTime - item.Key.StartTime);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    result = item;
                }
            }
            return result;
        }

        /// <summary>
        /// Raises with a fresh copy so listeners cannot alter the backing list.
        /// </summary>
        private void InvokePlaybackSequenceListRetrieved()
        {
            this.PlaybackSequenceListRetrieved.Raise(this, new PlaybackSequenceListRetrievedEventArgs(PlaybackSequencesList));
        }
    }
}
