/*
 * Implements the Omnicast SDK video player engine's construction, disposal and reactions to
 * player, proxy, network and renderer events. Each SDK event is turned into the engine's
 * PlayerState, ErrorDetails and outgoing notifications. m_lockDispose guards every check and call
 * on m_player against teardown, and m_boundariesLock guards the record of archivers that failed to
 * deliver video. When an archiver yields no video or drops its channel before any frame arrives,
 * it is marked failed, the time line is re-requested and playback moves to another archiver or
 * seeks back to the last frame time. Logon-dependent work is queued until OnProxyLoggedOn drains
 * it, and a failed renderer is swapped for a fresh copy on a pool thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Lantedor.Codec.Video;
using Lantedor.Diagnostics.Logging;
using Lantedor.Media.BlockingCamera;
using Lantedor.Media.CustomEventArgs;
using Lantedor.Media.Diagnostics;
using Lantedor.Media.Engines.Player;
using Lantedor.Media.Enums;
using Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents;
using Lantedor.Media.IPC;
using Lantedor.Media.PlaybackManagers;
using Lantedor.Media.Rendering;
using Lantedor.Media.Text;
using Lantedor.Media.Video;
using Lantedor.Omnicast.Sdk.Events;
using Lantedor.Utils;
using FrameDecodedEventArgs = Lantedor.Omnicast.Sdk.Events.FrameDecodedEventArgs;
using FrameReceivedEventArgs = Lantedor.Omnicast.Sdk.Events.FrameReceivedEventArgs;
using Lantedor.Omnicast.Sdk.Types;
using Application = System.Windows.Application;
using ErrorCode = Lantedor.Media.Video.ErrorCode;

namespace Lantedor.Media.Extensions.Omnicast.Engine
{
    /// <summary>
    /// Video Player engine based on the Lantedor Omnicast SDK.
    /// </summary>
    internal partial class OmnicastVideoPlayerEngine : IVideoPlayerEngine, IStreamingConnectionStatusNotifier
    {
        #region Fields

        /// <summary>
        /// Guards the archiver fallback state read together in OnAsynchSequenceOpened and
        /// OnNetworkChannelClosed: m_currentArchiver, the failed-archiver map, the pending seek
        /// time, m_waitingForQueryResults and m_tempResultsList.
        /// </summary>
        private readonly object m_boundariesLock = new object();
        /// <summary>
        /// Held by OnProxyLoggedOn for its whole run, so the queued logon actions and the delayed
        /// time line request are handled as one unit.
        /// </summary>
        private readonly object m_lockDelayedAction = new object();
        private readonly Queue<Action> m_syncCommandsQueue = new Queue<Action>();
        /// <summary>
        /// Makes Dispose run its teardown once, and is taken by handlers around the m_player null
        /// check and the call made on it.
        /// </summary>
        private readonly object m_lockDispose = new object();
        /// <summary>
        /// Pairs OnPlaybackRenderingStarted, which sets m_receivedRenderingStarted under it, with
        /// OnFrameReceived, which reads that flag under it before forwarding frames.
        /// </summary>
        private readonly object m_lockPlaybackStarting = new object();
        private readonly object m_lockSyncCommands = new object();
        /// <summary>
        /// In OnAsynchSequenceOpened a count above one means results from other archivers remain to
        /// be tried.
        /// </summary>
        private readonly Dictionary<Uri, List<IDateTimeRange>> m_tempResultsList = new Dictionary<Uri, List<IDateTimeRange>>();

        /// <summary>
        /// Maps an archiver Guid to the UTC time it was marked as failed; marking the same archiver
        /// again only overwrites its time.
        /// </summary>
        private Dictionary<Guid, DateTime> m_archiversToRemoveFromSequenceList = new Dictionary<Guid, DateTime>();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public OmnicastVideoPlayerEngine()
        {
            // Captures the dispatcher of the constructing thread.
            m_mainWpfDispatcher = Dispatcher.CurrentDispatcher;

            // WPF UI work needs an STA thread, so on an MTA thread the captured dispatcher is
            // dropped and m_mainWpfDispatcher stays null.
            if (m_mainWpfDispatcher.Thread.GetApartmentState() == ApartmentState.MTA)
            {
                m_mainWpfDispatcher = null;
            }

            IsForward = true;
            // MinValue acts as the "not started yet" marker that OnProxyLoggedOn replaces with the
            // first logon time.
            StartedSince = DateTime.MinValue;
            m_toExecuteAfterLogon = new Queue<Action>();
            // A DispatcherTimer built here is bound to the constructing thread's dispatcher, so
            // its ticks run OnQuickSynchTimerTick on that thread.
            m_quickSyncTimer = new DispatcherTimer();
            m_quickSyncTimer.Tick += OnQuickSynchTimerTick;
            m_currentPlaySpeed = 1f;
            m_sequenceQueriesQueue = new Queue<DateTimeRange>();
            m_mediaAvailable = true;
            m_playbackSequenceRanges = new List<IDateTimeRange>();
            Logger = GlobalLogManager.CreateInstanceLogger(this);

            AdditionalParameters = new Dictionary<string, object>();
        }

        #endregion

        #region Events

        public event EventHandler<VideoDimensionRefreshedEventArgs> VideoDimensionRefreshed;

        public event EventHandler<StreamingConnectionStatusChangeEventArgs> StreamingStatusChange;

        #endregion

        #region Methods

        #region IDisposable

        /// <summary>
        /// Standard dispose pattern: managed teardown runs only from this path, and the finalizer
        /// is then suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Passes false so only m_isDisposed is set; managed members are not touched from the
        /// finalizer thread.
        /// </summary>
        ~OmnicastVideoPlayerEngine()
        {
            Dispose(false);
        }

        #endregion

        private void Dispose(bool isDisposing)
        {
            Logger.TraceInformation("Dipose(isDisposing = {0})", isDisposing);

            lock (m_lockDispose)
            {
                // The flag, read and set under m_lockDispose, makes repeated or concurrent Dispose
                // calls a no-op after the first.
                if (!m_isDisposed)
                {
                    if (isDisposing)
                    {
                        // The factory event is static, so it is unhooked first; otherwise it would
                        // keep referencing this instance.
                        ExternalOmnicastControlsFactory.CurrentServiceDomainLost -= OnServiceDomainLost;

                        CleanCurrentObjects();

                        if (m_quickSyncTimer != null)
                        {
                            m_quickSyncTimer.Stop();
                            m_quickSyncTimer.IsEnabled = false;
                            m_quickSyncTimer.Tick -= OnQuickSynchTimerTick;
                            m_quickSyncTimer = null;
                        }

                        // Renderer handlers are removed before Dispose so no later renderer
                        // callback reaches this engine.
                        if (m_renderer != null)
                        {
                            m_renderer.RenderingFailure -= OnRenderingFailure;
                            m_renderer.RendererInitialized -= OnRendererInitialized;
                            m_renderer.FrameRendered -= OnFrameRendered;
                            m_renderer.Dispose();
                            m_renderer = null;
                        }

                        m_sequenceQueriesQueue.Clear();
                        Logger.Dispose();
                        // Removes the one-shot handler that OnNetworkChannelClosed may have
                        // attached if the sequence list never arrived.
                        PlaybackSequenceListRetrieved -= OnSequenceListRetreivedAfterResetTimeLine;
                        RunningOmnicastVideoPlayer.Instance.Remove(this);
                        m_mediaPlayerConfiguration = null;
                    }

                    m_isDisposed = true;
                }
            }
        }

        #region Omnicast Player Events

        /// <summary>
        /// Ignored during live streaming. When the opened sequence has video, the public State
        /// follows m_internalState and playback seeks to the time saved before opening. Without
        /// video, the current archiver is marked failed and the seek time is kept for the next
        /// open. The engine then retries, waits for a pending query, or reports NoContent.
        /// </summary>
        private void OnAsynchSequenceOpened(object sender, AsyncSequenceOpenedEventArgs e)
        {
            Logger.TraceInformation("OnAsynchSequenceOpened>>");
            if (!IsPlayingLiveStream)
            {
                // Resets the flag so OnNetworkChannelClosed treats this stream as having received
                // no data until OnFrameReceived sets it again.
                m_isPlaybackStreamStarted = false;
                if (e.ContainsVideo)
                {
                    Logger.TraceInformation("\tSequence is opened, Internalseek being called.");
                    m_sequenceOpened = true;
                    ErrorDetails = null;
                    // Any other internal state leaves State unchanged before the seek.
                    switch (m_internalState)
                    {
                        case InternalState.PlayForward:
                            State = PlayerState.PlaySpeed;
                            break;
                        case InternalState.PlayBackward:
                            State = PlayerState.Rewind;
                            break;
                        case InternalState.Paused:
                            State = PlayerState.Pause;
                            break;
                    }

                    InternalSeek(m_seekTimeAfterOpenSequence);
                }
                else
                {
                    // Fallback solution for: Omnicast 5.0 -> 5.2 upgrade: 
                    // Some cameras might not be linked to any archivers and thus requires a manual resync to occur.
                    bool doContinue = false;
                    // Both decisions are made under m_boundariesLock but acted on after it is
                    // released, so the retry below runs without holding the lock.
                    bool doRetryWithNextArchiver = false;
                    lock (m_boundariesLock)
                    {
                        if (m_currentArchiver != null)
                        {
                            m_archiversToRemoveFromSequenceList[m_currentArchiver.Value] = DateTime.UtcNow;
                            m_openSequenceAfterTimelineRangeSet = m_seekTimeAfterOpenSequence;
                            // Example: waiting=false with three temp results gives continue and
                            // retry; waiting=true gives continue without retry; waiting=false with
                            // one result, or no current archiver, gives NoContent.
                            doContinue = m_waitingForQueryResults || m_tempResultsList.Count > 1;
                            doRetryWithNextArchiver = !m_waitingForQueryResults;
                        }
                    }

                    if (doContinue)
                    {
                        if (doRetryWithNextArchiver)
                        {
                            Logger.TraceInformation("\tSequence does not contain video. Retrying with the next archiver in the list.");
                            // An empty successful result is fed back into the query handler so it
                            // moves on to the next archiver in the list.
                            OnSequenceQueryResultReceived(
                                null,
                                new SequenceResultsEventArgs(
                                    true,
                                    new List<SequenceResult>()));
                        }
                        else
                        {
                            Logger.TraceInformation("\tSequence does not contain video. Waiting for the sequence list to refresh and retry again.");
                        }
                    }
                    else
                    {
                        Logger.TraceInformation("\tSequence does not contain video.");
                        State = PlayerState.NoContent;
                    }
                }
            }
        }

        private void OnBitRateReceived(object sender, BitRateReceivedEventArgs e)
        {
            BitRate = e.BitRate;
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot cause a null invocation; the same pattern is used below.
            var h = BitRateRefreshed;
            if (h != null)
            {
                h(this, new BitRateRefreshedEventArgs(e.BitRate));
            }
        }

        private void OnCameraBlocked(object sender, EventArgs e)
        {
            var h = CameraBlockedStateRefreshed;
            if (h != null)
            {
                // A block maps to a blocking configuration of true, and OnCameraUnblocked below
                // sends false.
                h(this, new BlockCameraUpdatedEventArgs(new MediaBlockingConfiguration(true)));
            }
        }

        private void OnCameraUnblocked(object sender, EventArgs e)
        {
            var h = CameraBlockedStateRefreshed;
            if (h != null)
            {
                h(this, new BlockCameraUpdatedEventArgs(new MediaBlockingConfiguration(false)));
            }
        }

        /// <summary>
        /// Reached from OnRenderNextFrameNeeded after StartLiveVideo; Started is raised only on the
        /// transition into PlaySpeed, not on every frame.
        /// </summary>
        private void OnFirstFrameReceived()
        {
            m_waitForFirstFrame = false;
            if (State != PlayerState.PlaySpeed)
            {
                State = PlayerState.PlaySpeed;
                InvokeStarted(EventArgs.Empty);
            }
        }

        private void OnFrameRateReceived(object sender, FrameRateReceivedEventArgs e)
        {
            FrameRate = e.FrameRate;
            var h = FrameRateRefreshed;
            if (h != null)
            {
                h(this, new FrameRateRefreshedEventArgs(e.FrameRate));
            }
        }

        private void OnFrameReceived(object sender, FrameReceivedEventArgs e)
        {
            // The last frame time feeds the drift check in OnQuickSynchTimerTick and the re-seek
            // after a channel close.
            m_lastFrameReceived = e.FrameTime;
            m_isPlaybackStreamStarted = true;

            PlaybackState state;

            lock (m_lockDispose)
            {
                if (m_player == null)
                {
                    return;
                }

                // A failure reading the SDK state is treated as a broken player and triggers
                // reinitialization in live mode.
                try
                {
                    state = m_player.State;
                }
                catch (Exception ex)
                {
                    Logger.TraceWarning(ex, "An error occured while accessing the State property.");
                    ReInitializePlayerInLive();
                    return;
                }
            }

            // A true result means this frame caused an archiver switch, so it is not processed
            // further.
            if (CheckArchiverSwitch(e.FrameTime, false))
            {
                return;
            }

            // Buffering -1 marks a frame carrying no buffering report, as OnRenderNextFrameNeeded
            // passes; 0 in the Advanced state counts the same. Example: Buffering=40 while playing
            // goes to the else branch and reports 40.
            if (e.Buffering == -1 || (state == PlaybackState.Advanced && e.Buffering == 0))
            {
                if (State == PlayerState.Buffering)
                {
                    // Restores the state saved when buffering began.
                    State = m_backupState;
                }

                lock (m_lockPlaybackStarting)
                {
                    // Frames are not forwarded until rendering has started.
                    if (m_receivedRenderingStarted)
                    {
                        InvokeFramereceived(new Lantedor.Omnicast.Sdk.Events.FrameDecodedEventArgs(e.FrameTime, false));
                    }
                }
            }
            else
            {
                if (m_isSynchronized)
                {
                    // If synchronized, we should not show the buffering progess to user.
                    return;
                }

                // The state is saved only on the first buffering report, so later reports cannot
                // overwrite it with Buffering.
                if (State != PlayerState.Buffering)
                {
                    // First time we notify buffering, so save current state before.
                    m_backupState = State;
                    State = PlayerState.Buffering;
                }

                InvokeBufferingProgressChanged(e.Buffering);
            }
        }

        private void OnFrameRendered(object sender, EventArgs e)
        {
            // Readiness is set only while a player exists.
            if (m_player != null)
            {
                SetIsReadyToRender(true);
            }
        }

        private void OnLiveVideoStarted(object sender, EventArgs e)
        {
            // Makes the next successfully rendered frame call OnFirstFrameReceived.
            m_waitForFirstFrame = true;
        }

        private void OnLiveVideoStopped(object sender, EventArgs e)
        {
            InvokeStopped(System.EventArgs.Empty);
        }

        private void OnNetworkChannelClosed(object sender, EventArgs e)
        {
            Logger.TraceInformation("The connection with the currently streaming archiver was closed.");

            // When no frame has been received yet, the current archiver is marked failed so the
            // re-requested time line can try another.
            if (!m_isPlaybackStreamStarted)
            {
                lock (m_boundariesLock)
                {
                    // Only try switching archiver if no data has been received yed. If the network fails during a playback with
                    // data received, our only choice is to display the network error.
                    if (m_currentArchiver != null)
                    {
                        m_archiversToRemoveFromSequenceList[m_currentArchiver.Value] = DateTime.UtcNow;
                        m_openSequenceAfterTimelineRangeSet = m_seekTimeAfterOpenSequence;
                    }
                }
            }

            // The channel is treated as lost: content is reported missing, the time line range is
            // requested again, and a one-shot handler is attached that seeks back to the last
            // frame time once the sequence list arrives.
            State = PlayerState.NoContent;
            InvokeMediaAvailableChanged(new MediaAvailableChangedEventArgs(false));

            SetTimeLineRange(m_timeLineRange.StartTime, m_timeLineRange.EndTime);
            PlaybackSequenceListRetrieved += OnSequenceListRetreivedAfterResetTimeLine;
        }

        private void OnPlaybackRenderingStarted(object sender, EventArgs e)
        {
            var lockTaken = false;
            try
            {
                // Monitor.Enter with lockTaken behaves like a lock block, releasing only if the
                // lock was actually acquired.
                Monitor.Enter(m_lockPlaybackStarting, ref lockTaken);

                m_receivedRenderingStarted = true;
                InvokeStarted(EventArgs.Empty);
                // Started is raised before State returns to the state saved for rendering start.
                State = m_backupStateForRenderingStarted;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(m_lockPlaybackStarting);
                }
            }
        }

        private void OnProxyLoggedOff(object sender, EventArgs e)
        {
            // In playback the player is paused before the disconnect is reported; live streams
            // skip this.
            if (!IsPlayingLiveStream)
            {
                lock (m_lockDispose)
                {
                    if (m_player == null)
                    {
                        return;
                    }
                    try
                    {
                        m_player.Pause();
                    }
                    catch (Exception ex)
                    {
                        Logger.TraceWarning(ex, "An error occured while trying to Pause.");
                        ReInitializePlayerInLive();
                        return;
                    }
                    //To avoid darkness on next failover occurence.
                }
            }

            // The state is saved before it becomes OnLine, for OnProxyLoggedOn to restore later.
            m_backupState = State;
            ErrorDetails = new ErrorDetails(ErrorCode.Disconnected, 9454);
            State = PlayerState.OnLine;
            // Tells OnProxyLoggedOn to restart live video on the next logon.
            m_disconnectOccured = true;
        }

        /// <summary>
        /// Runs under m_lockDelayedAction. It resizes the renderer, runs queued logon actions,
        /// applies a delayed time line request, stamps StartedSince once, restarts live video after
        /// a disconnect and clears a ProxyClearedException error.
        /// </summary>
        private void OnProxyLoggedOn(object sender, EventArgs e)
        {
            lock (m_lockDelayedAction)
            {
                lock (m_lockDispose)
                {
                    if (m_player == null)
                    {
                        return;
                    }

                    if (m_renderer != null)
                    {
                        m_renderer.SetVideoSize(m_viewSize);
                    }
                }

                // Queued actions run in FIFO order while m_lockDelayedAction is held but
                // m_lockDispose is not.
                while (m_toExecuteAfterLogon.Count > 0)
                {
                    m_toExecuteAfterLogon.Dequeue().Invoke();
                }

                if (m_delayedSetTimeLineRange)
                {
                    BeginPopulateBufferBoundaries(m_timeLineRange);
                    m_delayedSetTimeLineRange = false;
                }

                if (StartedSince == DateTime.MinValue)
                {
                    StartedSince = DateTime.UtcNow;
                    InvokeStartedSinceRefreshed(new StartedSinceRefreshedEventArgs(StartedSince));
                }

                // m_player is checked again because it is read here outside m_lockDispose.
                if (m_disconnectOccured && m_player != null)
                {
                    m_disconnectOccured = false;
                    try
                    {
                        Logger.TraceInformation(string.Format("ProxyLoggedOn() - Starting Live Video. GUID={0}",
                            m_omnicastConnectionInfos.CameraGuid));
                        m_player.StartLiveVideo(m_omnicastConnectionInfos.CameraGuid);
                    }
                    catch (Exception ex)
                    {
                        Logger.TraceWarning(ex, "An error occurred while trying to StartLiveVideo.");
                        ReInitializePlayerInLive();
                        return;
                    }
                }

                // Only ProxyClearedException errors are cleared here; others, such as the
                // Disconnected error set on logoff, stay in place.
                if (ErrorDetails != null && ErrorDetails.Code == ErrorCode.ProxyClearedException)
                {
                    ErrorDetails = null;
                    State = m_backupState;
                }
            }
        }

        private void OnProxyLogOnFailed(object sender, EventArgs e)
        {
            if (!IsPlayingLiveStream)
            {
                lock (m_lockDispose)
                {
                    if (m_player == null)
                    {
                        return;
                    }
                    try
                    {
                        m_player.Pause();
                    }
                    catch (Exception ex)
                    {
                        Logger.TraceWarning(ex, "An error occurred while trying to Pause.");
                        ReInitializePlayerInLive();
                        return;
                    }
                    //To avoid darkness on next failover occurence.
                }
            }

            // Raises the sequence-list notification so anything waiting on a pending time line
            // request is released even though logon failed.
            if (m_pendingSetTimeLineRanges)
            {
                InvokePlaybackSequenceListRetreived();
            }

            // Queued logon actions are discarded, so they will not run on a later successful
            // logon.
            m_toExecuteAfterLogon.Clear();
            ErrorDetails = new ErrorDetails(ErrorCode.Disconnected, 9454);
            State = PlayerState.OnLine;
        }

        private void OnVirtualCameraNoOutputReceived(object sender, VirtualCameraNoOutputReceivedEventArgs e)
        {
            // No-output notices for other cameras are ignored.
            if (e.CameraGuid == m_omnicastConnectionInfos.CameraGuid)
            {
                InvokeStreamingStatusChange(new StreamingConnectionStatusChangeEventArgs(StreamingConnectionStatus.AccessDenied));
            }
        }

        #endregion

        private void OnQuickSynchTimerTick(object sender, EventArgs e)
        {
            // Example: a last frame at 10:00:01.500 and a latest sync at 10:00:01.000 give 500 ms,
            // which triggers QuickSynch when the threshold is below that.
            var ts = TimeHelper.AbsoluteValue(m_lastFrameReceived - m_latestSynchTime);
            Logger.TraceInformation("OnQuickSynchTimerTick>> Diff is {0}ms, tolerance is {1}ms", ts.TotalMilliseconds, DriftThresholdInMilliseconds);
            if (ts.TotalMilliseconds > DriftThresholdInMilliseconds)
            {
                Logger.TraceInformation("OnQuickSynchTimerTick>> QuickSynch will be called.");
                QuickSynch();
            }
        }

        private void OnReinitWithRgbRenderlessOutputNeeded(object sender, System.EventArgs e)
        {
            // The flag lets only the first request restart the engine with the saved
            // configuration; this handler never resets it.
            if (!m_reinitializeWithRgbRenderlessOutput)
            {
                m_reinitializeWithRgbRenderlessOutput = true;
                Stop();
                Initialize(m_mediaPlayerConfiguration);
            }
        }

        private void OnRendererInitialized(object sender, RendererInitializedEventArgs e)
        {
            // Passes the renderer's shared memory name and frame size to set up rendering memory.
            InitializeRenderingMemory(e.SharedMemoryName, e.FrameSizeInBytes);
        }

        private void OnRenderingFailure(object sender, EventArgs e)
        {
            // Runs on a pool thread.
            ThreadPool.QueueUserWorkItem(x =>
            {
                //We must stop the external decoder from feeding this renderer anymore
                //and make any new UpdateVideoPlayer request fail.
                var oldRenderer = m_renderer;
                if (oldRenderer == null)
                {
                    return;
                }

                // Clearing m_renderer first makes OnRenderNextFrameNeeded return early while the
                // swap is in progress.
                m_renderer = null;
                SetIsReadyToRender(false);

                //It is safe to initialize a copy of the current renderer and use it because nothing guarantees
                //that the items will be completely disposed by the time we Copy one (which creates new handles).
                var newRenderer = (InteropBitmapRenderer) oldRenderer.Copy();
                newRenderer.RenderingFailure += OnRenderingFailure;
                newRenderer.RendererInitialized += OnRendererInitialized;
                newRenderer.FrameRendered += OnFrameRendered;

                //We can safely dispose the old renderer because it is unused (detached from the external decoder)
                oldRenderer.RenderingFailure -= OnRenderingFailure;
                oldRenderer.RendererInitialized -= OnRendererInitialized;
                oldRenderer.FrameRendered -= OnFrameRendered;
                oldRenderer.CleanRenderer();
                oldRenderer.Dispose();

                m_renderer = newRenderer;
                // The replacement is installed and then cleaned and initialized.
                m_renderer.CleanAndInit();
            });
        }

        #region Checks & Asserts

        private void CheckThreadAccess()
        {
        }

        #endregion

        /// <summary>
        /// Renders the next frame. A pending reinitialization action runs once in place of
        /// rendering that frame. A successful bitmap invalidation raises the frame notification
        /// directly for live streams and goes through OnFrameReceived for playback. Otherwise the
        /// renderer is only marked ready. Exceptions are logged and not rethrown.
        /// </summary>
        private void OnRenderNextFrameNeeded(object sender, FrameTimeEventArgs e)
        {
            if (m_renderer == null)
            {
                return;
            }

            if (m_reinitializeRenderer != null)
            {
                m_reinitializeRenderer();
                m_reinitializeRenderer = null;
                return;
            }

            try
            {
                if (m_renderer.InvalidateInteropBitmap())
                {
                    if (m_waitForFirstFrame)
                    {
                        OnFirstFrameReceived();
                    }

                    if (IsPlayingLiveStream)
                    {
                        InvokeFramereceived(new Lantedor.Omnicast.Sdk.Events.FrameDecodedEventArgs(e.FrameTime, false));
                    }
                    else
                    {
                        // Buffering -1 sends the frame through OnFrameReceived's no-buffering
                        // branch.
                        OnFrameReceived(this, new FrameReceivedEventArgs(e.FrameTime, -1, 0));
                    }

                    m_lastFrameReceived = e.FrameTime;
                }
                else
                {
                    SetIsReadyToRender(true);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceWarning(ex, "Could not render frame, releasing the external decoder.");
            }
        }

        private unsafe void OnRgbVideoFrameReceived(object sender, DateTime frameTime, byte* framedata, int framesize, int rawwidth, int rawheight,
            int viewablewidth, int viewableheight)
        {
            // A size change updates both dimensions and raises the dimension event before the
            // frame is passed on.
            if (StreamDimension.Width != rawwidth || StreamDimension.Height != rawheight)
            {
                StreamDimension = new Size(rawwidth, rawheight);
                RenderingDimension = new Size(rawwidth, rawheight);
                InvokeVideoDimensionRefreshed();
            }

            // Assumes 4 bytes per pixel with a stride of width*4; for example 640x480 gives
            // 1,228,800 bytes and a 2,560-byte stride.
            var frame = new RgbFrame(framedata, rawwidth * rawheight * 4, rawwidth, rawheight, rawwidth * 4);

            InvokeFrameDecoded(new Video.FrameDecodedEventArgs(frameTime, DecodedFrameFormat.Rgb32, false, frame, null));
        }

        private void OnSequenceListRetreivedAfterResetTimeLine(object sender, EventArgs e)
        {
            Logger.TraceInformation(string.Format("OnSequenceListRetreivedAfterResetTimeLine() - Seeking at {0}. GUID={1}", m_lastFrameReceived.ToString("yyyy-MM-dd HH:mm:ss.ffff"),
                m_omnicastConnectionInfos.CameraGuid));
            // The handler removes itself first, so it seeks only once per channel close.
            PlaybackSequenceListRetrieved -= OnSequenceListRetreivedAfterResetTimeLine;
            Seek(m_lastFrameReceived);
        }
        #endregion
    }
}
