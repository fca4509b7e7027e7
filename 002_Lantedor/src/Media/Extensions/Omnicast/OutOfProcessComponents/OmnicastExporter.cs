/*
 * Exports recorded video of one Omnicast camera to files through the Omnicast SDK, splitting the
 * work into one step per archiver when the recording spans several archivers. Initialize parses
 * the stream id and gets a proxy. BeginExport creates a GxVideoExporter, logs on if needed, and
 * runs a sequence query over the requested range. When the query's final batch arrives, the
 * per-archiver sequences go through a PlaybackSequenceListCache, BuildExportList turns the cached
 * result into an ordered list of (range, archiver) steps, and each Completed event starts the next
 * step. Public calls are queued onto the MessagePump thread and, like most SDK callbacks, share
 * the fields under m_lock.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Lantedor.Media.Extensions.Omnicast.ActiveX;
using Lantedor.Omnicast.Sdk;
using Lantedor.Omnicast.Sdk.Data;
using Lantedor.Omnicast.Sdk.Events;
using Lantedor.Omnicast.Sdk.Interfaces;
using Lantedor.Omnicast.Sdk.Types;
using Lantedor.ServiceModel.Publishing;
using Lantedor.Media.Export;
using Lantedor.Omnicast.Sdk.GxEvents;
using Lantedor.StreamManagement.Playback.Managers;

#pragma warning disable 618

namespace Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents
{
    /// <summary>
    /// One instance runs one export at a time: BeginExport tears down any exporter already in use.
    /// The proxy is released when an export ends, fails or is cancelled, so Initialize must be
    /// called again before the next BeginExport.
    /// </summary>
    public class OmnicastExporter : LantedorService, IOmnicastExporter
    {
        #region Fields

        // Store the list of sources that will be exported.
        private readonly Dictionary<DateTimeRange, Uri> m_exportList = new Dictionary<DateTimeRange, Uri>();
        /// <summary>
        /// Guards the shared export state against public calls and exporter or proxy callbacks that
        /// run at the same time. OnSequenceQueryResultReceived and OnExporterStatsReceived do not
        /// take it.
        /// </summary>
        private readonly object m_lock = new object();
        private readonly Dictionary<PlaybackSource<Uri>, List<Sequence>> m_sequenceResultsList = new Dictionary<PlaybackSource<Uri>, List<Sequence>>();

        // Post process sequences.
        PlaybackSequenceListCache<Uri> m_playbackSequenceListCache = new PlaybackSequenceListCache<Uri>("OmnicastSDKExporterEngine");

        // Information about the current state of the export process
        private string m_baseExportFilePath;
        /// <summary>
        /// Path of the file for the step now running. OnExportCompleted appends it to
        /// ExportFileList whether or not the step succeeded.
        /// </summary>
        private string m_currentExportFilePath;
        /// <summary>
        /// Requested range, used as the query bounds, for file naming and for the fallback export
        /// entry. OnExportError may move its start forward.
        /// </summary>
        private DateTimeRange m_currentExportRange;
        /// <summary>
        /// Live SDK query. It must be destroyed with the proxy still held, so CleanExporter runs
        /// before CleanProxy.
        /// </summary>
        private GxSequenceQuery m_currentQuery;
        /// <summary>
        /// End time of the latest step that finished with success. DateTime.MinValue means no step
        /// has succeeded yet; it is reset by BeginExport and CleanExporter.
        /// </summary>
        private DateTime m_lastValidExportedSequenceEndTime = DateTime.MinValue;
        /// <summary>
        /// Set when BeginExport had to start a log-on. The log-on callbacks act only while it is
        /// set, so a log-on from another cause does not start a query.
        /// </summary>
        private bool m_exportAfterLogOn;
        private GxVideoExporter m_exporter;
        /// <summary>
        /// Walks m_exportList one step at a time. BuildExportList replaces it after every rebuild,
        /// and Current is the step now running.
        /// </summary>
        private IEnumerator<KeyValuePair<DateTimeRange, Uri>> m_exportIterator;
        private bool m_includeWatermark;
        private OmnicastUrlInformation m_omnicastConnectionInformation;
        private GxProxyWrapper m_proxyWrapper;
        /// <summary>
        /// Created fresh by Initialize. Each finished step adds one path, including steps that
        /// failed.
        /// </summary>
        public List<string> ExportFileList { get; private set; }
        private string m_streamUrl;
        /// <summary>
        /// Holds a NotSupportedException from proxy creation. BeginExport reports and rethrows it
        /// when no proxy exists.
        /// </summary>
        private Exception m_InitializeException;
        #endregion

        #region Events
        /// <summary>
        /// Raised with Success, Fail, Cancel, NoConnection or FileNotFound. Most paths raise it on
        /// the MessagePump thread while holding m_lock.
        /// </summary>
        public event EventHandler<ExportEndedEventArgs> ExportEnded;

        /// <summary>
        /// Raised before each step with the path of the file that step will write.
        /// </summary>
        public event EventHandler<ExportStartedEventArgs> ExportStarted;

        /// <summary>
        /// Carries the completion percentage of the exporter's current step only, not of the whole
        /// multi-step export.
        /// </summary>
        public event EventHandler<ExportStatisticsEventArgs> StatisticsReceived;
        #endregion

        #region Public methods

        /// <summary>
        /// Cleanup is queued to the MessagePump thread and is not waited for, so base.OnDispose
        /// runs before or while it executes.
        /// </summary>
        protected override void OnDispose()
        {
            // We want do to this on the MessagePump thread in case we are called on the main thread.
            // We do not want to end up in a dead lock!
            MessagePump.Instance.SafeBeginInvoke(
                delegate
                {
                    if (m_exporter != null)
                    {
                        CleanExporter(true);
                    }

                    // CleanProxy does not check for null itself, so this guard is required.
                    if (m_proxyWrapper != null)
                    {
                        CleanProxy();
                    }

                    if (m_playbackSequenceListCache != null)
                    {
                        m_playbackSequenceListCache.Dispose();
                        // Set to null so a second dispose pass skips the cache.
                        m_playbackSequenceListCache = null;
                    }
                });
            base.OnDispose();
        }

        /// <summary>
        /// Called after each step. It records the last success, queues the step's file and starts
        /// the next step. When no step is left, the final result reflects only the status of this
        /// last step, and the exporter and proxy are released while the written files are kept.
        /// </summary>
        private void OnExportCompleted(object sender, ExportCompletedEventArgs e)
        {
            lock (m_lock)
            {
                // Do not stop on error until all servers have been exported.
                if (e.StatusCode == ExportSessionTaskStatus.Success)
                {
                    // StartNextExport already advanced the iterator to this step, so Current
                    // describes the step that just finished.
                    ServiceLogger.TraceInformation("OnExportCompleted with success from source:{0}, range:{1}", m_exportIterator.Current.Value, m_exportIterator.Current.Key);

                    // Save the end time of the last export completed with success, in case of failure in the middle of the process.
                    m_lastValidExportedSequenceEndTime = m_exportIterator.Current.Key.EndTime;
                }
                else
                {
                    ServiceLogger.TraceInformation("OnExportCompleted from source:{0}, range:{1} - Error Code: {2}, Status Code: {3}",
                                                    m_exportIterator.Current.Value, m_exportIterator.Current.Key, e.ErrorCode, e.StatusCode);
                }
                // Added before the next step starts, because StartExporting overwrites
                // m_currentExportFilePath.
                ExportFileList.Add(m_currentExportFilePath);

                // If there are no more exports to run
                if (!StartNextExport())
                {
                    if (e.StatusCode == ExportSessionTaskStatus.Success)
                    {
                        InvokeExportEnded(new ExportEndedEventArgs(ExportResult.Success));
                    }
                    else
                    {
                        InvokeExportEnded(new ExportEndedEventArgs(ExportResult.Fail, string.Format("Code: {0}, Status Code: {1}", e.ErrorCode, e.StatusCode)));
                    }
                    // false keeps the files already written.
                    CleanExporter(false);
                    CleanProxy();
                }
            }
        }

        /// <summary>
        /// LoginAccessDenied on one archiver can be recovered by dropping that archiver and
        /// rebuilding the export from the point of the last success. Any other error, or a denial
        /// with nothing to fall back to, ends the export with Fail and deletes the files.
        /// </summary>
        private void OnExportError(object sender, ErrorEventArgs e)
        {
            lock (m_lock)
            {
                // A source for which export permission is denied answers with LoginAccessDenied;
                // the export goes on with the remaining sources.
                if (e.Code == SdkErrors.LoginAccessDenied)
                {
                    // Get the full sequences list of the next export after we removed one not allowed source from the query results.
                    // If m_lastValidExportedSequenceEndTime is DateTime.MinValue means that we never got a LoginAccessDenied error, so
                    // permissions should be fine for all sources of current query results.
                    if(m_lastValidExportedSequenceEndTime != DateTime.MinValue || m_sequenceResultsList.Count > 1)
                    {
                        // Recovery is tried when a step has already succeeded or more than one
                        // archiver returned sequences. Otherwise the denied archiver is the only
                        // source, and the export fails below.
                        ServiceLogger.TraceWarning("OnExportError - LOGIN_ACESS_DENIED error detected with source={0}, range={1}. It could be normal if export permission is denied for this source. Continuing the export after removing this source from the list of available sources", m_exportIterator.Current.Value, m_exportIterator.Current.Key);

                        // Remove the source of this error from the list of available sources for export
                        m_sequenceResultsList.Remove(new PlaybackSource<Uri>(m_exportIterator.Current.Value));

                        // Remove the successfully exported sequences to continue the export with the remaining sequences (all data in ranges already exported is removed)
                        Dictionary<PlaybackSource<Uri>, List<Sequence>> m_sequenceResultsListToExport = new Dictionary<PlaybackSource<Uri>, List<Sequence>>();

                        // Keeps only sequences that start strictly after the last success. For
                        // example, with a last end of 10:05, a sequence from 10:00 to 10:10 is
                        // dropped whole and one from 10:06 to 10:20 is kept. With
                        // DateTime.MinValue, every sequence is kept.
                        foreach (KeyValuePair<PlaybackSource<Uri>, List<Sequence>> entry in m_sequenceResultsList)
                        {
                            List<Sequence> m_sequenceList = new List<Sequence>();
                            foreach (Sequence sequence in entry.Value)
                            {
                                if (sequence.StartTime > m_lastValidExportedSequenceEndTime)
                                {
                                    m_sequenceList.Add(sequence);
                                }
                            }

                            // Archivers with nothing left are dropped entirely, so the Count check
                            // below can reach zero.
                            if (m_sequenceList.Count > 0)
                            {
                                // Keep sequences which have not been exported
                                m_sequenceResultsListToExport.Add(entry.Key, m_sequenceList);
                            }
                        }

                        // Update new list without sources to export
                        m_sequenceResultsList.Clear();
                        // Copied back into the field because the cache call and later denials read
                        // m_sequenceResultsList.
                        foreach (KeyValuePair<PlaybackSource<Uri>, List<Sequence>> entry in m_sequenceResultsListToExport)
                        {
                            m_sequenceResultsList.Add(entry.Key, entry.Value);
                        }

                        // Start the export from the end of the last valid sequence that was exported, instead of starting from the begginng of the sequence that has failed with LoginAccessDenied error
                        if (m_currentExportRange.StartTime < m_lastValidExportedSequenceEndTime)
                        {
                            // For example, a range of 10:00 to 11:00 with a last success at 10:20
                            // becomes 10:20 to 11:00, so the rebuilt steps and file naming start
                            // there.
                            m_currentExportRange.StartTime = m_lastValidExportedSequenceEndTime;
                        }

                        // Update the sequence list cache
                        m_playbackSequenceListCache.Clear();
                        // The cache is cleared first so sequences from the dropped archiver do not
                        // survive into SequencesBySource.
                        m_playbackSequenceListCache.ProcessNewData(m_sequenceResultsList, m_currentExportRange);

                        if (m_sequenceResultsList.Count > 0)
                        {
                            // Create export list from sequence cache and start next export
                            BuildExportList();
                            // BuildExportList always leaves at least one entry, so a step always
                            // starts here.
                            StartNextExport();
                        }
                        else
                        {
                            // No archiver has data left: the export counts as a success if any
                            // step already succeeded.
                            if (m_lastValidExportedSequenceEndTime != DateTime.MinValue)
                            {
                                // There is no more valid sequences to export, stop the export
                                ServiceLogger.TraceInformation("OnExportError no data left to export."); 
                                InvokeExportEnded(new ExportEndedEventArgs(ExportResult.Success));
                            }
                            else
                            {
                                ServiceLogger.TraceWarning("OnExportError from source:{0}, range:{1} - Code: {2}, Message: {3}",
                                            m_exportIterator.Current.Value,
                                            m_exportIterator.Current.Key, e.Code, e.Message);
                                InvokeExportEnded(new ExportEndedEventArgs(ExportResult.Fail, string.Format("Code: {0}, Message: {1}", e.Code, e.Message)));
                            }

                            // false keeps the files written by earlier successful steps.
                            CleanExporter(false);
                            CleanProxy();
                        }
                    }
                    else
                    {
                        // A denial with a single archiver and no prior success: nothing can be
                        // exported, so the export fails and its files are deleted.
                        ServiceLogger.TraceWarning("OnExportError from source:{0}, range:{1} - Code: {2}, Message: {3}",
                                                    m_exportIterator.Current.Value, m_exportIterator.Current.Key, e.Code, e.Message);
                        InvokeExportEnded(new ExportEndedEventArgs(ExportResult.Fail,
                                                                   string.Format("Code: {0}, Message: {1}", e.Code, e.Message)));
                        CleanExporter(true);
                        CleanProxy();
                    }
                }
                else
                {
                    // Any error other than LoginAccessDenied stops the whole multi-step export.
                    ServiceLogger.TraceWarning("OnExportError from source:{0}, range:{1} - Code: {2}, Message: {3}",
                                                m_exportIterator.Current.Value, m_exportIterator.Current.Key, e.Code, e.Message);
                    InvokeExportEnded(new ExportEndedEventArgs(ExportResult.Fail,
                                                               string.Format("Code: {0}, Message: {1}", e.Code, e.Message)));
                    CleanExporter(true);
                    CleanProxy();
                }
            }
        }

        private void OnExporterStatsReceived(object sender, ConversionStatisticsReceivedEventArgs e)
        {
            ExportStatisticsEventArgs exportStats = new ExportStatisticsEventArgs();
            // The percentage is passed through unchanged; no scaling across steps is applied.
            exportStats.ExportPercentComplete = e.CompletionPercentage;
            InvokeStatisticsReceived(exportStats);
        }

        private void OnProxyLoggedOn(object sender, EventArgs e)
        {
            lock (m_lock)
            {
                if (m_exportAfterLogOn)
                {
                    // Builds the query only after log-on, because CreateInstance needs the
                    // logged-on proxy. The flag is then cleared so a later log-on does nothing.
                    StartAnalyzingSequenceResults();
                    m_exportAfterLogOn = false;
                }
            }
        }

        private void OnProxyLoggedOnFailed(object sender, ErrorEventArgs e)
        {
            lock (m_lock)
            {
                if (m_exportAfterLogOn)
                {
                    // Ends the export as NoConnection and releases the exporter and proxy; a new
                    // Initialize is needed before retrying.
                    InvokeExportEnded(new ExportEndedEventArgs(ExportResult.NoConnection, "Could not connect to the directory with the specified credentials."));

                    // Token has not been created yet, so there is a GxVideoExporter to clean, use true by default.
                    CleanExporter(true);
                    CleanProxy();
                }
            }
        }

        /// <summary>
        /// Results arrive in batches. Each batch is appended per archiver, and only the batch
        /// flagged Completed builds the export list and starts the first step.
        /// </summary>
        private void OnSequenceQueryResultReceived(object sender, SequenceQueryResultEventArgs e)
        {
            // Retrieve the end time of the last recording.
            try
            {
                foreach (SequenceDataSet.SequencesRow result in e.Results.Sequences)
                {
                    var sequence = new Sequence();
                    sequence.StartTime = result.StartTime;
                    sequence.EndTime = result.EndTime;
                    var source = new PlaybackSource<Uri>(GetUriFromArchiverGuid(result.ArchiverGuid));

                    // Add the archiver source if it does not exist.
                    if (!m_sequenceResultsList.ContainsKey(source))
                    {
                        m_sequenceResultsList.Add(source, new List<Sequence>());
                    }
                    m_sequenceResultsList[source].Add(sequence);
                }
            }
            finally
            {
                if (e.Completed)
                {
                    ServiceLogger.TraceInformation("OnSequenceQueryResultReceived - Sequences received from {0} sources", m_sequenceResultsList.Count);
                    // Inside finally, so the cache still gets the data on the final batch even if
                    // reading a row throws. In that case the exception propagates and no export
                    // list is built.
                    m_playbackSequenceListCache.ProcessNewData(m_sequenceResultsList, m_currentExportRange);
                }
            }

            // Wait for the end to start the export of each server.
            if (!e.Completed)
            {
                return;
            }

            // Reached only on the final batch, after the cache has processed all sequences.
            BuildExportList();
            StartNextExport();
        }
        #endregion

        #region IOmnicastExporter implementations
        /// <summary>
        /// Queued to the MessagePump thread and returns at once; the outcome arrives through
        /// ExportEnded.
        /// </summary>
        public void BeginExport(DateTime startTime, DateTime endTime, string filePath, bool includeWatermark, ExportFormat format)
        {
            MessagePump.Instance.SafeBeginInvoke(
                delegate
                {
                    lock (m_lock)
                    {
                        if (m_proxyWrapper == null)
                        {
                            // Raises ExportEnded before throwing. The throw happens on the pump
                            // thread, not in the caller of BeginExport.
                            Exception exception = m_InitializeException ?? new InvalidOperationException("Initialize(...) must be called before trying to export.");
                            InvokeExportEnded(new ExportEndedEventArgs(ExportResult.Fail, exception));
                            throw exception;
                        }

                        // Cancels any query or export still running on this instance before its
                        // fields are replaced.
                        if (m_exporter != null)
                        {
                            // Calling clean exporter will cancel sequence query and export for any
                            // existing query/exports on this exporter instance.
                            CleanExporter(true);
                        }

                        m_currentExportRange = new DateTimeRange(startTime, endTime);
                        m_baseExportFilePath = filePath;
                        m_includeWatermark = includeWatermark;

                        // Reset so the recovery logic in OnExportError treats this as a fresh
                        // export.
                        m_lastValidExportedSequenceEndTime = DateTime.MinValue;

                        // Created before log-on because StartAnalyzingSequenceResults and the
                        // exporter callbacks both depend on it.
                        CreateExporter(format);

                        if (m_proxyWrapper.IsLoggedOn)
                        {
                            StartAnalyzingSequenceResults();
                        }
                        else
                        {
                            m_exportAfterLogOn = true;
                            // The query starts later from OnProxyLoggedOn, or the export ends as
                            // NoConnection from OnProxyLoggedOnFailed.
                            m_proxyWrapper.LogOnAsynch();
                        }
                    }
                });
        }

        /// <summary>
        /// Raises Cancel even when nothing is running. It also releases the proxy, so Initialize
        /// must run again before the next export.
        /// </summary>
        public void CancelExport(bool deleteExportFiles)
        {
            MessagePump.Instance.SafeBeginInvoke(
                delegate
                {
                    lock (m_lock)
                    {
                        if (m_exporter != null)
                        {
                            CleanExporter(deleteExportFiles);
                        }

                        if (m_proxyWrapper != null)
                        {
                            CleanProxy();
                        }

                        // Raised after cleanup. An event already in flight from the exporter may
                        // still arrive earlier on the lock.
                        InvokeExportEnded(new ExportEndedEventArgs(ExportResult.Cancel));
                    }
                });
        }

        /// <summary>
        /// Every name and value is ignored.
        /// </summary>
        public void ConfigureAdditionalParameter(string name, object value)
        {
            // No additional parameter is supported yet.
        }

        public void Initialize(string streamId, string friendlyName)
        {
            // A null binding makes CreateProxyForCurrentInfos use PhysicalAddress.None.
            Initialize(streamId, null, friendlyName);
        }

        public void Initialize(string streamId, string networkAdapterBinding, string friendlyName)
        {
            MessagePump.Instance.SafeBeginInvoke(
                delegate
                {
                    lock (m_lock)
                    {
                        // A new list each time, so paths from earlier exports are not reported
                        // again.
                        ExportFileList = new List<string>();
                        m_streamUrl = streamId;
                        // The stream id carries the SDK version, directory, credentials and camera
                        // GUID used by every later call.
                        m_omnicastConnectionInformation = OmnicastUrlInformation.Parse(m_streamUrl);

                        if (m_exporter != null)
                        {
                            // Calling clean exporter will cancel sequence query and export for any
                            // existing query/exports on this exporter instance.
                            CleanExporter(true);
                        }

                        if (m_proxyWrapper != null)
                        {
                            CleanProxy();
                        }

                        try
                        {
                            // Only NotSupportedException is kept for BeginExport to report. Other
                            // exceptions, such as a FormatException from a bad adapter address,
                            // propagate on the pump thread.
                            CreateProxyForCurrentInfos(networkAdapterBinding);
                        }
                        catch (NotSupportedException e)
                        {
                            m_InitializeException = e;
                        }
                    }
                }
            );
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Obtains a GUID from the URI.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <returns>The GUID.</returns>
        private static Guid GetGuidFromUri(Uri uri)
        {
            // The inverse of GetUriFromArchiverGuid: the Uri host is the GUID text.
            return new Guid(uri.Host);
        }

        /// <summary>
        /// Gets an URI from an archiver GUID.
        /// </summary>
        /// <param name="archiverGuid">The archiver GUID.</param>
        /// <returns>The URI.</returns>
        private static Uri GetUriFromArchiverGuid(Guid archiverGuid)
        {
            // The "D" format gives the hyphenated 32-digit form, which is a valid Uri host and
            // which GetGuidFromUri parses back.
            return new Uri(string.Format("omnp://{0}", archiverGuid.ToString("D")));
        }

        /// <summary>
        /// Create an export list from sequences to export
        /// </summary>
        private void BuildExportList()
        {
            // Walks the cached entries in order (Key is the range, Value.Location is the
            // archiver). Consecutive entries from the same archiver merge by taking the later
            // entry's end. A switch to another archiver closes the current range only if the new
            // entry ends later; otherwise that entry is skipped as already covered. For example, A
            // 10:00–10:10, A 10:10–10:20 and B 10:15–10:30 become A 10:00–10:20 and B 10:20–10:30.
            m_exportList.Clear();
            DateTimeRange exportRange = null;
            Uri currentServerUri = null;
            lock (m_playbackSequenceListCache.SequencesBySourceSyncLock)
            {
                foreach (var kvp in m_playbackSequenceListCache.SequencesBySource)
                {
                    if (exportRange == null)
                    {
                        exportRange = new DateTimeRange(kvp.Key);
                        currentServerUri = kvp.Value.Location;
                    }
                    else if (currentServerUri.ToString().Equals(kvp.Value.Location.ToString()))
                    {
                        exportRange.EndTime = kvp.Key.EndTime;
                    }
                    else if (exportRange.EndTime < kvp.Key.EndTime)
                    {
                        // GXExport export negative exports OC00063878
                        if (exportRange.SpanBetweenBoundaries.TotalSeconds < 2)
                        {
                            // Widens short ranges to two seconds from their start. For example,
                            // 10:00:00–10:00:01 becomes 10:00:00–10:00:02.
                            exportRange.EndTime = exportRange.StartTime.AddSeconds(2);
                        }

                        m_exportList.Add(exportRange, currentServerUri);
                        // An overlap is trimmed so the next archiver starts where the previous
                        // range ended. Without the overlap, the new range starts at the entry's
                        // own start and leaves the gap unexported.
                        if (exportRange.EndTime > kvp.Key.StartTime)
                        {
                            exportRange = new DateTimeRange(exportRange.EndTime, kvp.Key.EndTime);
                        }
                        else
                        {
                            exportRange = new DateTimeRange(kvp.Key);
                        }
                        currentServerUri = kvp.Value.Location;
                    }
                }
            }
            // Closes the last open range, which the loop never adds.
            if (exportRange != null)
            {
                // GXExport export negative exports OC00063878
                if (exportRange.SpanBetweenBoundaries.TotalSeconds < 2)
                {
                    exportRange.EndTime = exportRange.StartTime.AddSeconds(2);
                }
                m_exportList.Add(exportRange, currentServerUri);
            }

            if (m_exportList.Count == 0)
            {
                // When nothing is cached, one step still covers the whole requested range, paired
                // with the Uri built from Guid.Empty.
                m_exportList.Add(new DateTimeRange(m_currentExportRange), GetUriFromArchiverGuid(Guid.Empty));
            }

            ServiceLogger.TraceInformation("BuildExportList done. {0} sequences need to be exported", m_exportList.Count);
            // A fresh enumerator positioned before the first entry, so StartNextExport's first
            // MoveNext selects it.
            m_exportIterator = m_exportList.GetEnumerator();
        }

        /// <summary>
        /// Returns early when no exporter exists, so the per-export state below is reset only when
        /// an exporter was created.
        /// </summary>
        private void CleanExporter(bool deleteExportFiles)
        {
            if (m_exporter == null)
            {
                return;
            }

            m_lastValidExportedSequenceEndTime = DateTime.MinValue;

            m_exportAfterLogOn = false;
            m_sequenceResultsList.Clear();
            m_exportList.Clear();
            m_playbackSequenceListCache.Clear();
            if (m_exporter.IsExporting)
            {
                // deleteExportFiles is passed only when a step is in progress; finished steps are
                // left alone.
                m_exporter.Cancel(deleteExportFiles);
            }


            m_exporter.Error -= OnExportError;
            m_exporter.Completed -= OnExportCompleted;
            m_exporter.Dispose();

            // The query is destroyed through the proxy, so this must run while m_proxyWrapper is
            // still held.
            if (m_currentQuery != null)
            {
                m_currentQuery.SequenceQueryResultsReceived -= OnSequenceQueryResultReceived;

                // First deactivate the query inside the server.
                m_currentQuery.Destroy(m_proxyWrapper.Proxy);

                // Then use base dispose because CGxQuery overrides dispose
                // to do deactivation again, which is not required here.
                m_currentQuery.Dispose();
                m_currentQuery = null;
            }
        }

        /// <summary>
        /// Dereferences m_proxyWrapper without a check, so callers must guard against null.
        /// Release(this) pairs with the GetProxy call that passed this.
        /// </summary>
        private void CleanProxy()
        {
            m_proxyWrapper.ProxyLoggedOn -= OnProxyLoggedOn;
            m_proxyWrapper.ProxyLogOnFailed -= OnProxyLoggedOnFailed;
            m_proxyWrapper.Release(this);
            m_proxyWrapper = null;
        }

        private void CreateExporter(ExportFormat format)
        {
            // Needs m_proxyWrapper set, which is why BeginExport checks the proxy first.
            m_exporter = new GxVideoExporter(m_proxyWrapper.Proxy, format);
            m_exporter.Completed += OnExportCompleted;
            m_exporter.Error += OnExportError;
            m_exporter.ConversionStatisticsReceived += OnExporterStatsReceived;
        }

        private void CreateProxyForCurrentInfos(string networkAdapterBinding)
        {
            // An empty or null binding leaves PhysicalAddress.None. A malformed value makes
            // PhysicalAddress.Parse throw FormatException.
            PhysicalAddress bindingAddress = PhysicalAddress.None;
            if (!string.IsNullOrEmpty(networkAdapterBinding))
            { bindingAddress = PhysicalAddress.Parse(networkAdapterBinding); }
            m_proxyWrapper = GxControlsSupplier.Instance.GetProxy(
                m_omnicastConnectionInformation.Version,
                m_omnicastConnectionInformation.Directory,
                m_omnicastConnectionInformation.Username,
                m_omnicastConnectionInformation.Password,
                bindingAddress,
                this);

            // These handlers are removed again in CleanProxy before the proxy is released.
            m_proxyWrapper.ProxyLoggedOn += OnProxyLoggedOn;
            m_proxyWrapper.ProxyLogOnFailed += OnProxyLoggedOnFailed;
        }

        private void InvokeExportEnded(ExportEndedEventArgs e)
        {
            // Copied to a local so a handler removed between the null check and the call cannot
            // cause a null invocation.
            var eh = ExportEnded;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        private void InvokeExportStarted(ExportStartedEventArgs e)
        {
            var eh = ExportStarted;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        private void InvokeStatisticsReceived(ExportStatisticsEventArgs e)
        {
            var eh = StatisticsReceived;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        private void StartAnalyzingSequenceResults()
        {
            // The query object comes from the SDK that matches the directory version parsed from
            // the stream id.
            m_currentQuery = GxControlsSupplier.Instance.GetSdkByVersion(m_omnicastConnectionInformation.Version).CreateObject<GxSequenceQuery>();
            m_currentQuery.CreateInstance(m_proxyWrapper.Proxy);
            
            m_currentQuery.SourceFilter = QuerySourceFilter.Bookmarks;
            m_currentQuery.Guid = m_omnicastConnectionInformation.CameraGuid;
            // Subscribed before ExecuteQuery so the first batch is not missed.
            m_currentQuery.SequenceQueryResultsReceived += OnSequenceQueryResultReceived;

            // This determines the time range that the query will return
            m_currentQuery.SetStartDateTime(QueryComparison.GreaterOrEqual, m_currentExportRange.StartTime);
            // Both bounds are inclusive, using GreaterOrEqual for the start and LessOrEqual for
            // the end.
            m_currentQuery.SetEndDateTime(QueryComparison.LessOrEqual, m_currentExportRange.EndTime);
            
            // Results arrive asynchronously through OnSequenceQueryResultReceived.
            m_currentQuery.ExecuteQuery();
        }

        private void StartExporting(DateTimeRange range, Guid archiverGuid)
        {
            ServiceLogger.TraceInformation("StartExporting from source:{0}, range:{1}", m_exportIterator.Current.Value, range);

            IGxEntity gxEntity = m_proxyWrapper.Proxy.GetEntity(m_omnicastConnectionInformation.CameraGuid);
            // A missing camera ends the export as FileNotFound without starting a step, so no
            // Completed event follows for it.
            if (gxEntity == null)
            {
                InvokeExportEnded(new ExportEndedEventArgs(ExportResult.FileNotFound));
                return;
            }
            string filePath;
            try
            {
                // If the time zone lookup or the path build throws, the name is built again
                // without a time zone. The name uses the start of the whole requested range, not
                // the start of this step's range.
                TimeZoneInfo archiverTimeZone = TimeZoneInfo.FindSystemTimeZoneById(gxEntity.TimeZoneId);
                filePath = ExporterUtilities.GetFilePathAndCreateDirectory(m_baseExportFilePath, m_currentExportRange.StartTime, gxEntity.Name,
                    archiverTimeZone);
            }
            catch (Exception e)
            {
                ServiceLogger.TraceError(e, "An error occurred while trying to build the next export file name.");
                filePath = ExporterUtilities.GetFilePathAndCreateDirectory(m_baseExportFilePath, m_currentExportRange.StartTime, gxEntity.Name);
            }

            // Set before Export so OnExportCompleted adds this step's path.
            m_currentExportFilePath = filePath;
            InvokeExportStarted(new ExportStartedEventArgs(filePath));
            m_exporter.Export(m_omnicastConnectionInformation.CameraGuid, archiverGuid,
                range.StartTime, range.EndTime, filePath, m_includeWatermark);
            // Disposed only after Export has been called. The early return above leaves it
            // undisposed.
            gxEntity.Dispose();
        }

        /// <summary>
        /// Returns false when the list is exhausted, which tells OnExportCompleted to raise
        /// ExportEnded and clean up.
        /// </summary>
        private bool StartNextExport()
        {
            if (m_exportIterator.MoveNext())
            {
                KeyValuePair<DateTimeRange, Uri> nextExport = m_exportIterator.Current;
                StartExporting(nextExport.Key, GetGuidFromUri(nextExport.Value));
                return true;
            }

            return false;
        }

        #endregion
    }
}
