/*
 * Handles events raised by the Omnicast player core and sets up the engine against the player
 * service. Sequence query results build up per archiver URI under m_boundariesLock. When a batch
 * marked completed arrives, they are pushed into the playback sequence cache, merged into ranges
 * and announced, then the next queued query starts and any deferred seek runs after the lock is
 * released. Player state and video dimension changes are moved onto the WPF dispatcher when
 * NeedToRePushOnMainThread asks for it. Until m_receivedRenderingStarted is set, most new states
 * are parked in m_backupStateForRenderingStarted instead of being published. Initialize stores the
 * configuration, gets the player from ExternalOmnicastControlsFactory, initializes it, builds the
 * renderer on the UI thread and re-attaches events; failures either set EngineFailure or call
 * ReInitializePlayerInLive with one retry fewer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Lantedor.Codec;
using Lantedor.Codec.Video;
using Lantedor.Diagnostics;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Core;
using Lantedor.Media;
using Lantedor.Media.Diagnostics;
using Lantedor.Media.Engines.Player;
using Lantedor.Media.Enums;
using Lantedor.Media.Extensions.Omnicast.ActiveX;
using Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents;
using Lantedor.Media.Extensions.Omnicast.ProceduralCode;
using Lantedor.Media.Rendering;
using Lantedor.Media.Video;
using Lantedor.Net.Streaming;
using Lantedor.Net.Streaming.Sdp;
using Lantedor.Omnicast.Sdk;
using Lantedor.Omnicast.Sdk.Client;
using Lantedor.Omnicast.Sdk.Events;
using Lantedor.Omnicast.Sdk.Types;
using Lantedor.ServiceModel;
using Lantedor.StreamManagement.Playback.Managers;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.VideoSurveillance.Common;
using Lantedor.VideoSurveillance.Common.Contracts.Entities;
using Lantedor.VideoSurveillance.Extensions.Common;
using Lantedor.VideoSurveillance.Extensions.PlayerWpf;
using Lantedor.VideoSurveillance.Extensions.PlayerWpf.Engine;

using BlockReason = Lantedor.Omnicast.Sdk.Types.BlockReason;

using Compression = Lantedor.Omnicast.Sdk.Types.Compression;
using Control = System.Windows.Controls.Control;
using DateTimeRange = Lantedor.Media.DateTimeRange;
using ErrorCode = Lantedor.Media.Video.ErrorCode;
using ErrorEventArgs = Lantedor.Media.Video.ErrorEventArgs;
using FrameDecodedEventArgs = Lantedor.Media.Video.FrameDecodedEventArgs;
using IPlayer = Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents.IOmnicastPlayer;

using Nameof = System.InternalNameOf;
using Pen = System.Drawing.Pen;
using Size = System.Drawing.Size;
using StreamingMode = Lantedor.Net.Streaming.StreamingMode;
using VideoCodec = Lantedor.Omnicast.Sdk.Types.VideoCodec;

namespace Lantedor.Media.Extensions.Omnicast.Engine
{
    internal partial class OmnicastVideoPlayerEngine : IVideoPlayerEngine, IAbstractMediaPlayerEngine, IDisposable, IStreamingConnectionStatusNotifier
    {
        #region VP Core Engine Events

        /// <summary>
        /// Results can arrive over several events for one query. Each batch is added to
        /// m_tempResultsList, but the cache, the merged ranges and the listeners are only refreshed
        /// when a batch has Completed set.
        /// </summary>
        void OnSequenceQueryResultReceived(object sender, SequenceResultsEventArgs sequenceResultsEventArgs)
        {
            // The seek decision is captured inside the lock and carried out at the end of the
            // method, so Seek runs only after m_boundariesLock has been released.
            var traceDateTimeRangeHasChanged = false;
            var traceDateTimeRangeHasChangedTime = DateTime.MinValue;

            lock ( m_boundariesLock )
            {
                // A completed result ends the query, so the waiting flag is cleared before the
                // results are processed.
                if ( sequenceResultsEventArgs.Completed )
                    m_waitingForQueryResults = false;

                try
                {
                    var traceResultsRetrieved = new StringBuilder();

                    // Holds only the URI of the last result in the batch and is used just for the
                    // trace message; it stays null when Results is empty, which the trace prints
                    // as "null".
                    Uri currentResultsForThisUri = null;
                    foreach ( var sequenceResult in sequenceResultsEventArgs.Results )
                    {
                        var range = sequenceResult.ToDateTimeRange();
                        currentResultsForThisUri = GetUriFromArchiverGuid(sequenceResult.Archiver);
                        // Results are grouped by archiver URI; for example, two ranges from
                        // archiver A and one from archiver B give two keys, holding lists of two
                        // ranges and one range.
                        if ( !m_tempResultsList.ContainsKey(currentResultsForThisUri) )
                        {
                            m_tempResultsList.Add(currentResultsForThisUri, new List<IDateTimeRange>());
                        }
                        traceResultsRetrieved.AppendFormat("Range retreived: {0}, for archiver: {1}\r\n", range, sequenceResult.Archiver);
                        m_tempResultsList[currentResultsForThisUri].Add(range);
                    }

                    Logger.Trace(LogSeverity.Debug, new TraceEntry {
                        Message = string.Format("OnSequenceQueryResultReceived>> Completed: {0}, Number of results: {1}, Archiver: {2}",
                                                sequenceResultsEventArgs.Completed, sequenceResultsEventArgs.Results.Count,
                                                currentResultsForThisUri == null ? "null" : currentResultsForThisUri.ToString()),
                        DetailedMessage = traceResultsRetrieved.ToString()
                    });
                }
                finally
                {
                    // Placed in finally so that a completed batch still commits to the cache even
                    // if collecting or tracing the results throws.
                    if ( sequenceResultsEventArgs.Completed )
                    {
                        if ( m_archiversToRemoveFromSequenceList.Count > 0 )
                        {
                            // Iterates over a copy made by ToDictionary so that entries can be
                            // removed from m_archiversToRemoveFromSequenceList inside the loop
                            // without breaking the enumeration.
                            foreach ( var archiverToRemove in m_archiversToRemoveFromSequenceList.ToDictionary(r => r.Key, r => r.Value) )
                            {
                                // A timeout of 0 disables re-enabling, so such sources stay
                                // excluded. With a timeout of 30000 ms, an entry recorded 45 s ago
                                // gives 45000 > 30000: it leaves the exclusion list and its ranges
                                // are kept. An entry recorded 10 s ago has its ranges dropped.
                                if ( MediaPlayerStaticConfiguration.Default.OmnicastInvalidSourceTimeout != 0 )
                                {
                                    if ( (DateTime.UtcNow - archiverToRemove.Value).TotalMilliseconds > MediaPlayerStaticConfiguration.Default.OmnicastInvalidSourceTimeout )
                                    {
                                        Logger.TraceInformation("Re-enabling the source {0} in the PlaybackSequenceListCache.", archiverToRemove.Key);
                                        m_archiversToRemoveFromSequenceList.Remove(archiverToRemove.Key);
                                        continue;
                                    }
                                }

                                Logger.TraceInformation("Removing the source {0} from the PlaybackSequenceListCache.", archiverToRemove.Key);
                                // The exclusion list is keyed by archiver GUID while the results
                                // are keyed by URI, so the GUID is converted before removal.
                                m_tempResultsList.Remove(GetUriFromArchiverGuid(archiverToRemove.Key));
                            }
                        }

                        // The cache is emptied and rebuilt from a copy of the full accumulated
                        // result set together with m_lastRequest, rather than being patched in
                        // place.
                        m_playbackSequenceListCache.Clear();
                        m_playbackSequenceListCache.ProcessNewData(m_tempResultsList.ToDictionary(r => r.Key, r => r.Value), m_lastRequest);
                        // Runs only after the cache has been rebuilt, so the archiver-switch
                        // lookup for the last rendered frame time sees the new sequences.
                        FindArchiverSwitch(LastRenderedFrameTime);
                    }
                }

                // Batches that are not completed stop here; they only add to m_tempResultsList.
                if ( !sequenceResultsEventArgs.Completed )
                    return;

                m_playbackSequenceRanges.Clear();
                // Each source key in the cache becomes one DateTimeRange, and the list is then
                // handed to CombineContinuousDateTimeRanges before listeners are told.
                foreach ( var sources in m_playbackSequenceListCache.SequencesBySource.Keys )
                {
                    m_playbackSequenceRanges.Add(new DateTimeRange(sources));
                }

                DateTimeRangeHelper.CombineContinuousDateTimeRanges(m_playbackSequenceRanges, true);

                InvokePlaybackSequenceListRetreived();

                // Queued queries run one at a time: the next one starts only after the current
                // query has delivered its completed batch.
                if ( m_sequenceQueriesQueue.Count > 0 )
                {
                    BeginPopulateBufferBoundaries(m_sequenceQueriesQueue.Dequeue());
                }

                // A pending open-sequence time is consumed once. It is cleared here so that a
                // later completed batch does not seek again.
                if ( m_openSequenceAfterTimelineRangeSet.HasValue )
                {
                    traceDateTimeRangeHasChangedTime = m_openSequenceAfterTimelineRangeSet.Value;
                    m_openSequenceAfterTimelineRangeSet = null;
                    traceDateTimeRangeHasChanged = true;
                }
            }

            if ( traceDateTimeRangeHasChanged )
            {
                Seek(traceDateTimeRangeHasChangedTime, Guid.Empty);
            }
        }

        /// <summary>
        /// Subscribed only when the configuration runs the components out of process; losing that
        /// service domain restarts the player in live mode.
        /// </summary>
        void OnServiceDomainLost(object sender, EventArgs e)
        {
            Logger.TraceInformation(string.Format("OnServiceDomainLost() - ReinitPlayerInLive(). GUID={0}", m_omnicastConnectionInfos.CameraGuid));
            ReInitializePlayerInLive();
        }

        /// <summary>
        /// Work is done only when the stream size differs from m_frameSize. For example, 1280x720
        /// followed by 1920x1080 rebuilds the renderer, while a repeated 1920x1080 is only logged.
        /// </summary>
        void OnVideoDimensionReceived(object sender, VideoDimensionEventArgs args)
        {
            Logger.TraceInformation("OnVideoDimensionReceived>> Stream Width: {0}, Stream Height: {1}, View Width: {2}, View Height: {3}", args.StreamWidth, args.StreamHeight, args.ViewableWidth, args.ViewableHeight);
            if ( m_frameSize.Width != args.StreamWidth ||
                 m_frameSize.Height != args.StreamHeight )
            {
                // Called on the event's own thread before any dispatching, so rendering is marked
                // not ready before the new size is applied.
                SetIsReadyToRender(false);

                Action OnVideoFormatChanged = () =>
                {
                    m_frameSize = new Size(args.StreamWidth, args.StreamHeight);
                    m_viewableSize = new Size(args.ViewableWidth, args.ViewableHeight);

                    StreamDimension = new System.Windows.Size(m_frameSize.Width, m_frameSize.Height);
                    RenderingDimension = new System.Windows.Size(m_viewableSize.Width, m_viewableSize.Height);

                    // The renderer is cleaned, given the new raw and viewable sizes, then
                    // reinitialized and re-enabled in that order. Without this, it would keep
                    // buffers sized for the previous stream.
                    if ( m_renderer != null )
                    {
                        m_renderer.CleanRenderer();
                        m_renderer.RawVideoSize = m_frameSize;
                        m_renderer.ViewableSize = m_viewableSize;
                        m_renderer.CleanAndInit();
                        m_renderer.EnableRendering();
                    }

                    InvokeVideoDimensionRefreshed();
                };
                // BeginInvoke queues the update and returns at once, so the new sizes are applied
                // later on the dispatcher thread.
                if ( NeedToRePushOnMainThread() )
                {
                    m_mainWpfDispatcher.BeginInvoke(OnVideoFormatChanged, null);
                }
                else
                {
                    OnVideoFormatChanged();
                }
            }
        }

        /// <summary>
        /// Maps a PlaybackState from the player core onto the engine's PlayerState and, on Play,
        /// drives the player according to m_internalState. All of this runs on the dispatcher
        /// thread when required.
        /// </summary>
        void OnVideoPlayerStateChanged(object sender, VideoPlaybackStateChangedEventArgs e)
        {
            Logger.TraceInformation(string.Format("OnVideoPlayerStateChanged() - CurrentState: {0}. InternalState: {1}. NewState: {2}. PlaySpeed: {3}. GUID={4}", m_currentState, m_internalState, e.State, PlaySpeed, m_omnicastConnectionInfos.CameraGuid));

            Action onVideoPlayerStateChanged = () =>
            {
                Action actionToExecuteAfterSeek = null;

                lock ( m_lockPlaybackStarting )
                {
                    // Transitional states are shown as Buffering, or as PlayingMotionSearch for
                    // AutoSwitching, unless the engine is paused. These four states have no case
                    // below and fall to default, which acts only when paused.
                    if ( m_internalState != InternalState.Paused )
                    {
                        if ( e.State == PlaybackState.Starting ||
                             e.State == PlaybackState.ForcedArchiverSwitch ||
                             e.State == PlaybackState.AutoSwitching ||
                             e.State == PlaybackState.SeekCompleted )
                        {
                            // Reset the error message
                            ErrorDetails = null;
                            if ( e.State == PlaybackState.AutoSwitching )
                            {
                                // Before rendering has started, the state is stored in
                                // m_backupStateForRenderingStarted instead of being published; the
                                // same pattern repeats in the cases below.
                                if ( m_receivedRenderingStarted )
                                {
                                    State = PlayerState.PlayingMotionSearch;
                                }
                                else
                                {
                                    m_backupStateForRenderingStarted = PlayerState.PlayingMotionSearch;
                                }
                            }
                            else
                            {
                                if ( m_receivedRenderingStarted )
                                {
                                    State = PlayerState.Buffering;
                                }
                                else
                                {
                                    m_backupStateForRenderingStarted = PlayerState.Buffering;
                                }
                            }
                        }
                    }

                    switch ( e.State )
                    {
                        case PlaybackState.Play:
                            ErrorDetails = null;

                            // Play from the core is turned into the action the engine wants: keep
                            // moving forward, rewind, or show Paused.
                            if ( m_internalState == InternalState.PlayForward )
                            {
                                Logger.TraceInformation(string.Format("StateChanged() - GxVideoPlayback asking for Pause(). GUID={0}", m_omnicastConnectionInfos.CameraGuid));
                                lock ( m_lockDispose )
                                {
                                    // This return leaves the whole lambda, so no after-seek action
                                    // is run for this event.
                                    if ( m_player == null )
                                        return;

                                    try
                                    {
                                        // Above 4x, key-frame fast forward is used with the speed
                                        // in percent. The float is cast to int before multiplying,
                                        // so 8.0 sends 800 and 6.5 sends 600. The final else
                                        // branch is reached only for NaN, because both comparisons
                                        // are false for it.
                                        if ( PlaySpeed > 4f )
                                        {
                                            Logger.TraceInformation(string.Format("StateChanged. Calling FastForwardKeyFrame() on GxVideoPlayback. PlaySpeed: {0}. GUID={1}", PlaySpeed, m_omnicastConnectionInfos.CameraGuid));
                                            m_player.FastForwardKeyFrame((int)PlaySpeed * 100); // GxVideoPlayback take value in "X%" like 250%
                                        }
                                        else if ( PlaySpeed <= 4f )
                                        {
                                            Logger.TraceInformation(string.Format("StateChanged. Calling Play() on GxVideoPlayback. PlaySpeed: {0}. GUID={1}", PlaySpeed, m_omnicastConnectionInfos.CameraGuid));
                                            m_player.Play();
                                        }
                                        else
                                        {
                                            Logger.TraceWarning(string.Format("StateChanged. Invalid PlaySpeed for PlayForward. PlaySpeed: {0}. GUID={1}", PlaySpeed, m_omnicastConnectionInfos.CameraGuid));
                                        }
                                    }
                                    catch ( Exception ex )
                                    {
                                        Logger.TraceWarning(ex, "An error occurred while trying to Play.");
                                        // A failing player call restarts the player in live mode
                                        // and leaves the handler.
                                        ReInitializePlayerInLive();
                                        return;
                                    }
                                }
                            }
                            else if ( m_internalState == InternalState.PlayBackward )
                            {
                                Rewind();
                            }
                            else
                            {
                                // Reached when the internal state is Paused, so the core's Play is
                                // only reflected as the Paused state.
                                if ( m_receivedRenderingStarted )
                                {
                                    State = PlayerState.Paused;
                                }
                                else
                                {
                                    m_backupStateForRenderingStarted = PlayerState.Paused;
                                }
                            }

                            break;

                        case PlaybackState.Seeking:
                            ErrorDetails = null;

                            if ( m_receivedRenderingStarted )
                            {
                                State = PlayerState.Seeking;
                            }
                            else
                            {
                                m_backupStateForRenderingStarted = PlayerState.Seeking;
                            }

                            break;

                        case PlaybackState.Buffering:
                            ErrorDetails = null;

                            // Nothing to do here, state will be set only when first data will be received
                            break;

                        case PlaybackState.Error:
                            // Unlike the other cases, EngineFailure is published at once, without
                            // checking m_receivedRenderingStarted.
                            ErrorDetails = new ErrorDetails(ErrorCode.EngineFailure, 9456);
                            State = PlayerState.EngineFailure;
                            break;

                        case PlaybackState.RemovedSource:
                            ErrorDetails = null;
                            // When CheckArchiverSwitch returns true, the handler exits without
                            // publishing ClipNotAvailable.
                            if ( CheckArchiverSwitch(LastRenderedFrameTime, true) )
                                return;

                            if ( m_receivedRenderingStarted )
                            {
                                State = PlayerState.ClipNotAvailable;
                            }
                            else
                            {
                                m_backupStateForRenderingStarted = PlayerState.ClipNotAvailable;
                            }
                            break;

                        case PlaybackState.EndOfSequence:
                            ErrorDetails = null;
                            // Same as RemovedSource: a true result from CheckArchiverSwitch exits
                            // before EndOfClip is published.
                            if ( CheckArchiverSwitch(LastRenderedFrameTime, true) )
                                return;

                            if ( m_receivedRenderingStarted )
                            {
                                State = PlayerState.EndOfClip;
                            }
                            else
                            {
                                m_backupStateForRenderingStarted = PlayerState.EndOfClip;
                            }
                            break;

                        default:
                            if ( m_internalState == InternalState.Paused )
                            {
                                // With Omnicast, when we request a snapshot (GetPicture), it pause the video if it has been played
                                State = PlayerState.Paused;
                            }
                            break;
                    }

                    // The one-shot after-seek action is taken and cleared while the lock is held,
                    // then run after the lock is released. A second SeekCompleted therefore finds
                    // nothing to run.
                    if(e.State == PlaybackState.SeekCompleted )
                    {
                        actionToExecuteAfterSeek = m_actionToExecuteAfterSeek;
                        m_actionToExecuteAfterSeek = null;
                    }
                }

                if ( actionToExecuteAfterSeek != null )
                {
                    actionToExecuteAfterSeek();
                }

            };

            if ( NeedToRePushOnMainThread() )
            {
                m_mainWpfDispatcher.BeginInvoke(onVideoPlayerStateChanged, null);
            }
            else
            {
                onVideoPlayerStateChanged();
            }
        }

        /// <summary>
        /// Receives planar YUV pointers for one decoded frame and raises FrameDecoded with them.
        /// The frame is tagged Yuv422Planar when isyuv422 is set and Yuv420Planar otherwise.
        /// </summary>
        unsafe void OnYuvVideoFrameReceived(object sender, DateTime frameTime, byte* py, int stridey, byte* pu, byte* pv, int strideuv, int width, int height, bool isyuv422)
        {
            var defSize = StreamDimension;
            // A size change sets both StreamDimension and RenderingDimension to the frame size and
            // notifies listeners before the frame is raised. m_frameSize is not touched here.
            if ( defSize.Width != width || StreamDimension.Height != height )
            {
                StreamDimension = new System.Windows.Size(width, height);
                RenderingDimension = new System.Windows.Size(width, height);
                InvokeVideoDimensionRefreshed();
            }

            // YuvFrame is built over the raw plane pointers and strides passed in by the caller.
            var yuvFrame = new YuvFrame(py, stridey, pu, pv, strideuv, width, height, isyuv422);
            InvokeFrameDecoded(new FrameDecodedEventArgs(frameTime, isyuv422 ? DecodedFrameFormat.Yuv422Planar : DecodedFrameFormat.Yuv420Planar, false, yuvFrame, null));
        }

        #endregion VP Core Engine Events

        #region Implementation

        /// <summary>
        /// Releases resources held by ExternalOmnicastControlsFactory; it does not depend on any
        /// engine instance.
        /// </summary>
        public static void CleanupResources()
        {
            ExternalOmnicastControlsFactory.CleanupResources();
        }

        #endregion Implementation

        #region Public Methods

        /// <summary>
        /// Only the thread-access check runs; the flag passed in is not used in this method.
        /// </summary>
        public void ApplyRenderingTransformations(bool areTransformationsEnabled)
        {
            CheckThreadAccess();
        }

        /// <summary>
        /// Returns an AsyncResult already completed with an empty string. EndGetStreamingStatus
        /// returns an empty string whatever result it is given.
        /// </summary>
        public virtual IAsyncResult BeginGetStreamingStatus(AsyncCallback callback, object context)
        {
            var asyncResult = new AsyncResult<string>(callback, context);
            asyncResult.Complete(string.Empty);
            return asyncResult;
        }

        /// <summary>
        /// Off the UI thread, PrepareVideoContainer is queued on the dispatcher. On the UI thread,
        /// the renderer's CleanVideoContainer runs directly under m_lockDispose.
        /// </summary>
        public void CleanVideoContainer()
        {
            if ( NeedToRePushOnMainThread() )
            {
                m_mainWpfDispatcher.BeginInvoke(new Action(PrepareVideoContainer));
            }
            else
            {
                lock ( m_lockDispose )
                {
                    if ( m_renderer != null )
                        m_renderer.CleanVideoContainer();
                }
            }
        }

        /// <summary>
        /// m_lockDispose is held so the renderer cannot be torn down while its view window is being
        /// cleared.
        /// </summary>
        public void ClearViewWindow()
        {
            Logger.TraceInformation("ClearViewWindow()");
            lock ( m_lockDispose )
            {
                if ( m_renderer != null )
                {
                    m_renderer.ClearViewWindow();
                }
            }
        }

        /// <summary>
        /// A name is added only if it is absent, so the first value wins. For example, setting
        /// OmnicastReuseLiveControls to true and then to false leaves it true. The flag is read
        /// back and applied to GxVideoSupplier on every call.
        /// </summary>
        public void ConfigureAdditionalParameter(string name, object value)
        {
            if ( !AdditionalParameters.ContainsKey(name) )
            {
                AdditionalParameters.Add(name, value);
            }

            object objOmnicastReuseLiveControls;
            if ( AdditionalParameters.TryGetValue("OmnicastReuseLiveControls", out objOmnicastReuseLiveControls) && objOmnicastReuseLiveControls is Boolean )
            {
                var reuseLiveControls = (Boolean)objOmnicastReuseLiveControls;
                GxVideoSupplier.ReuseLiveControls = reuseLiveControls;
            }
        }

        /// <summary>
        /// Unlike the other player calls, this one checks m_player without taking m_lockDispose.
        /// Any exception restarts the player in live mode.
        /// </summary>
        public void ControlPtz(PtzCommandType commandType, int arg1, int arg2)
        {
            if ( m_player != null )
            {
                try
                {
                    m_player.ControlPtz(commandType, arg1, arg2);
                }
                catch ( Exception ex )
                {
                    Logger.TraceWarning(ex, "An error occurred while accessing the LoopingEnabled property.");
                    ReInitializePlayerInLive();
                }
            }
        }

        public string EndGetStreamingStatus(IAsyncResult ar)
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the current buffer boundaries.
        /// </summary>
        /// <value>The buffer boundaries.</value>
        public List<IDateTimeRange> GetBufferBoundaries()
        {
            Logger.TraceInformation("GetBufferBoundaries()");
            // Both boundary getters return the same s_bufferBoundaries list object, not a copy, so
            // callers see and share later changes to it.
            return s_bufferBoundaries;
        }

        /// <summary>
        /// The KeyFrames only buffer boundaries.
        /// </summary>
        /// <value>The key frames only buffer boundaries.</value>
        public List<IDateTimeRange> GetKeyFramesOnlyBufferBoundaries()
        {
            Logger.TraceInformation("GetKeyFramesOnlyBufferBoundaries()");
            return s_bufferBoundaries;
        }

        /// <summary>
        /// Throws in live mode. Without a player it reports MinValue..MaxValue. If the player
        /// throws, it restarts in live mode and reports MinValue for both ends.
        /// </summary>
        public void GetLoopRange(out DateTime startTime, out DateTime endTime)
        {
            Logger.TraceInformation("GetLoopRange()");

            if ( IsPlayingLiveStream )
            {
                throw new NotSupportedException("Cannot SetLoopRange live video. Buffering needs to be enabled.");
            }

            lock ( m_lockDispose )
            {
                if ( m_player == null )
                {
                    startTime = DateTime.MinValue;
                    endTime = DateTime.MaxValue;
                    return;
                }
                try
                {
                    startTime = m_player.LoopRangeStartTime;
                    endTime = m_player.LoopRangeEndTime;
                }
                catch ( Exception ex )
                {
                    Logger.TraceWarning(ex, "An error occured while trying to Play.");
                    ReInitializePlayerInLive();
                    startTime = DateTime.MinValue;
                    endTime = DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// Uses three retries and ignores whether initialization succeeded.
        /// </summary>
        public void Initialize(IMediaPlayerConfiguration mediaPlayerConfiguration)
        {
            CheckThreadAccess();

            Initialize(mediaPlayerConfiguration, 3);
        }

        /// <summary>
        /// Returns false when the player cannot be obtained, initialized or configured; a false
        /// result from the player's own Initialize is not retried. m_isEngineInitialized is set
        /// before any of these steps can fail.
        /// </summary>
        public bool Initialize(IMediaPlayerConfiguration mediaPlayerConfiguration, int retryCount)
        {
            m_mediaPlayerConfiguration = mediaPlayerConfiguration;
            m_isEngineInitialized = true;

            State = PlayerState.Idle;

            lock ( m_lockDispose )
            {
                Logger.TraceInformation("Initialize({0})", mediaPlayerConfiguration);

                Logger.TraceInformation("All omnicast components will be loaded {0} process", mediaPlayerConfiguration.OutOfProcess ? "in a separated" : "in this");

                object objOmnicastReuseLiveControls;
                if ( AdditionalParameters.TryGetValue("OmnicastReuseLiveControls", out objOmnicastReuseLiveControls) && objOmnicastReuseLiveControls is Boolean )
                {
                    var reuseLiveControls = (Boolean)objOmnicastReuseLiveControls;
                    GxVideoSupplier.ReuseLiveControls = reuseLiveControls;
                }

                // The out-of-process setting is written to the factory before GetPlayer is called
                // further down.
                ExternalOmnicastControlsFactory.CreateOutOfProcess = mediaPlayerConfiguration.OutOfProcess;

                // The engine is taken out of RunningOmnicastVideoPlayer.Instance while Context and
                // Uri change and added back afterwards. A missing archive video stream throws
                // here, outside any try block, so the exception leaves Initialize.
                RunningOmnicastVideoPlayer.Instance.Remove(this);
                Context = m_mediaPlayerConfiguration.MediaContext;
                Uri = new Uri(mediaPlayerConfiguration.Streams.Get(MediaType.Video, StreamingMode.Archive, isThrowErrorIfMissing: true));
                RunningOmnicastVideoPlayer.Instance.Add(this);

                // Clears the live/playback switch flags so a repeated Initialize starts from the
                // same state as a first one.
                m_sequenceOpened = false;
                m_switchedToLive = false;
                m_switchedToPlayback = false;

                //Cleaning previous values
                CleanCurrentObjects();

                // A new cache is created per Initialize, named with the configuration's friendly
                // name.
                m_playbackSequenceListCache = new PlaybackSequenceListCache<Uri>("Omnicast Extension_" + mediaPlayerConfiguration.FriendlyName);

                m_renderToContainer = mediaPlayerConfiguration.VideoContainer;

                //Set the current time to some default values (live for last 60 min)
                m_timeLineRange = new DateTimeRange(DateTime.UtcNow - TimeSpan.FromHours(1), DateTime.UtcNow);

                m_internalState = InternalState.PlayForward;

                ErrorDetails = null;

                if ( m_mediaPlayerConfiguration.OutOfProcess )
                {
                    // The handler is removed before it is added, so calling Initialize again does
                    // not subscribe it twice.
                    ExternalOmnicastControlsFactory.CurrentServiceDomainLost -= OnServiceDomainLost;
                    ExternalOmnicastControlsFactory.CurrentServiceDomainLost += OnServiceDomainLost;
                }

                m_outOfProcessPlayerWrapper = ExternalOmnicastControlsFactory.GetPlayer();
                // No player is available: the engine reports EngineFailure and returns false
                // without retrying.
                if ( m_outOfProcessPlayerWrapper == null )
                {
                    State = PlayerState.EngineFailure;
                    ErrorDetails = new ErrorDetails(ErrorCode.EngineFailure, 9455);
                    return false;
                }
                m_player = m_outOfProcessPlayerWrapper.Service;

                // Initialize the Player
                {
                    var initializeSucceeded = false;
                    try
                    {
                        var dataSource = mediaPlayerConfiguration.Streams.Get(MediaType.Video, StreamingMode.Archive, isThrowErrorIfMissing: true);
                        // The same archive video stream string used for Uri is passed to the
                        // player, along with the renderless flags and the network adapter binding
                        // as text.
                        initializeSucceeded = m_player.Initialize(dataSource, m_reinitializeWithRgbRenderlessOutput, m_mediaPlayerConfiguration.IsRenderlessOutput, mediaPlayerConfiguration.NetworkAdapterBinding.ToString());
                    }
                    catch ( Exception ex )
                    {
                        Logger.TraceWarning(ex, "An error occurred while trying to initialize video player.");
                        // Only exceptions lead to a retry, and each one passes the count minus one
                        // to ReInitializePlayerInLive.
                        ReInitializePlayerInLive(retryCount - 1);
                        return false;
                    }

                    if ( !initializeSucceeded )
                    {
                        ErrorDetails = m_player.ErrorDetails;
                        State = PlayerState.EngineFailure;
                        return false;
                    }
                    // Frame requests from the rendering coordinator are hooked only after the
                    // player has initialized successfully.
                    m_outOfProcessPlayerWrapper.RenderingCoordinator.RenderNextFrameNeededWithTime += OnRenderNextFrameNeeded;
                }

                {
                    // A missing audio stream returns null, which is handled by leaving the audio
                    // encoder GUID empty.
                    var dataSource = mediaPlayerConfiguration.Streams.Get(MediaType.Audio, StreamingMode.Archive, isThrowErrorIfMissing: false);
                    if ( dataSource != null )
                    {
                        // The audio stream string is parsed as Omnicast URL information, and only
                        // its camera GUID is kept as the audio encoder GUID.
                        var audioInfo = OmnicastUrlInformation.Parse(dataSource);
                        AudioEncoderGuid = audioInfo.CameraGuid;
                    }
                    else
                    {
                        AudioEncoderGuid = Guid.Empty;
                    }
                }

                // The renderer exists only when a video container was configured. Its handlers are
                // attached before InitializeControls runs.
                Action initializeVideoWindows = () =>
                {
                    if ( m_renderToContainer != null )
                    {
                        // Initialize the renderer
                        m_renderer = new InteropBitmapRenderer();
                        m_renderer.RenderingFailure += OnRenderingFailure;
                        m_renderer.RendererInitialized += OnRendererInitialized;
                        m_renderer.FrameRendered += OnFrameRendered;

                        m_renderer.InitializeControls(m_renderToContainer, mediaPlayerConfiguration.StretchVideoToTile);
                    }
                };

                // When queued with BeginInvoke, the renderer may not exist yet when Initialize
                // returns true.
                if ( NeedToRePushOnMainThread() )
                {
                    m_mainWpfDispatcher.BeginInvoke(initializeVideoWindows);
                }
                else
                {
                    initializeVideoWindows();
                }

                // Detaching before attaching keeps repeated Initialize calls from registering the
                // player event handlers twice.
                DetachEvents();
                AttachEvents();

                try
                {
                    // The stream usage from the connection info is cast to the player's usage
                    // enum, and audio starts disabled; a failure here also retries with one fewer
                    // attempt.
                    m_player.VideoUsage = (GxVideoUsage)m_omnicastConnectionInfos.StreamUsage;
                    m_player.AudioEnabled = false;
                }
                catch ( Exception ex )
                {
                    Logger.TraceWarning(ex, "An error occurred while trying to set video usage and audio enabled property.");
                    ReInitializePlayerInLive(retryCount - 1);
                    return false;
                }

                m_playbackSequenceRanges.Clear();

                SkipHoles = true;
            }

            return true;
        }

        /// <summary>
        /// This overload is not supported and always reports failure.
        /// </summary>
        public bool Initialize(InitializationParameters initializationParameters)
        {
            return false;
        }

        public void InvokeErrorOccured(ErrorEventArgs e)
        {
            // The delegate is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            var errorOccured = ErrorOccured;
            if ( errorOccured != null )
                errorOccured(this, e);
        }

        public void InvokeReinitialize(EventArgs e)
        {
            var reinitialize = Reinitialize;
            if ( reinitialize != null )
                reinitialize(this, e);
        }

        /// <summary>
        /// In playback, the pause is sent to the player, or queued behind a logon. In live mode,
        /// the first Pause switches to playback instead. m_internalState becomes Paused unless
        /// there is no player or the player throws, because both of those cases return early.
        /// </summary>
        public void Pause(PlayerState pauseKind)
        {
            Logger.TraceInformation(string.Format("Pause(). GUID={0}", m_omnicastConnectionInfos.CameraGuid));
            if ( !IsPlayingLiveStream )
            {
                Logger.TraceInformation("GxVideoPlayback.Pause()");
                lock ( m_lockDispose )
                {
                    if ( m_player == null )
                        return;

                    try
                    {
                        // When actions are already queued, this one is queued too, so it runs
                        // after them in order instead of before them.
                        if ( m_toExecuteAfterLogon.Count > 0 )
                        {
                            Logger.TraceInformation("\tAlready some actions to execute after being logged on, enqueuing this action.");
                            // The method group binds to the m_player instance current at enqueue
                            // time, so the queued Pause targets that instance even if m_player is
                            // replaced later.
                            m_toExecuteAfterLogon.Enqueue(m_player.Pause);
                        }
                        else if ( m_player.IsLoggedOn )
                        {
                            m_player.Pause();
                        }
                        else
                        {
                            Logger.TraceInformation("Proxy is not logged on, enqueue Pause and start logon process.");
                            m_toExecuteAfterLogon.Enqueue(m_player.Pause);
                            // On first use without a logon, Pause is queued before LogOnAsync is
                            // started.
                            m_player.LogOnAsync();
                        }
                    }
                    catch ( Exception ex )
                    {
                        Logger.TraceWarning(ex, "An error occurred while trying to Pause.");
                        ReInitializePlayerInLive();
                        return;
                    }
                }
            }
            else if ( !m_switchedToPlayback )
            {
                // Only the first Pause in live mode triggers the switch; while
                // m_switchedToPlayback is set, later calls just update the internal state.
                SwitchLiveToPlayback();
            }

            m_internalState = InternalState.Paused;
        }

        #endregion Public Methods
    }
}
