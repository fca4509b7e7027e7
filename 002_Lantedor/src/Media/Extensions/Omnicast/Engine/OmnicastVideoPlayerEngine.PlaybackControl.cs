/*
 * Maps the player's playback requests (live, frame stepping, rewind, seek, time-line range, view
 * window, snapshots and stop) onto calls to m_player and m_renderer. Player and renderer calls are
 * usually made under m_lockDispose after a null check. Player exceptions are logged and then
 * passed to ReInitializePlayerInLive or turned into an error state. Work that needs a logged-on
 * player either runs at once or is queued in m_toExecuteAfterLogon, after which LogOnAsync is
 * started. Synchronized playback commands go through their own queue, drained by a single
 * thread-pool worker. Renderer work is posted to the main WPF dispatcher whenever
 * NeedToRePushOnMainThread says so.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Threading;
using Lantedor.Diagnostics.Logging;
using Lantedor.Drawing;
using Lantedor.Media.Diagnostics;
using Lantedor.Media.Engines.Player;
using Lantedor.Media.Enums;
using Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents;
using Lantedor.Media.Rendering;
using Lantedor.Media.SynchronizedPlayback.SynchonizationCommands;
using Lantedor.Media.Video;
using Lantedor.StreamManagement.Playback.Managers;
using Lantedor.Utils;

namespace Lantedor.Media.Extensions.Omnicast.Engine
{
    /// <summary>
    /// Represents a video player object.
    /// </summary>
    internal partial class OmnicastVideoPlayerEngine : IVideoPlayerEngine, IAbstractMediaPlayerEngine, IDisposable, IStreamingConnectionStatusNotifier
    {
        /// <summary>
        /// The switch to live is wrapped in startLive so it can run now or be replayed after logon.
        /// m_switchedToLive is set only at the end of a successful startLive. A call that failed,
        /// or that is still waiting for logon, therefore does not make later PlayLive calls return
        /// early.
        /// </summary>
        public void PlayLive()
        {
            CheckThreadAccess();
            // Once a switch to live has succeeded, repeated calls return here without touching the
            // player.
            if (m_switchedToLive)
                return;

            // An existing Error state is kept rather than being replaced by Connecting.
            if (State != PlayerState.Error)
                State = PlayerState.Connecting;
            IsForward = true;
            IsPlayingLiveStream = true;

            m_internalState = InternalState.PlayForward;

            m_currentArchiverSwitch = null;

            Logger.TraceInformation("PlayLive(). GUID={0}", m_omnicastConnectionInfos.CameraGuid);
            var startLive = new Action(() =>
            {
                // The quick-sync timer is stopped and disabled before the player is switched over
                // to live.
                if (m_quickSyncTimer != null)
                {
                    m_quickSyncTimer.Stop();
                    m_quickSyncTimer.IsEnabled = false;
                }
                lock (m_lockDispose)
                {
                    // When NeedToRePushOnMainThread is true, the resize and cancel are only posted
                    // to the dispatcher, so they may run after the player calls below.
                    var renderAction = new Action(() =>
                    {
                        if (m_renderer != null)
                        {
                            m_renderer.SetVideoSize(m_viewSize);
                            m_renderer.CancelCurrentFrameRendering();
                        }
                    });

                    if (NeedToRePushOnMainThread())
                        m_mainWpfDispatcher.BeginInvoke(renderAction);
                    else
                        renderAction();

                    // The flag is cleared before the close is attempted, so it stays false even if
                    // StopPlayback or CloseSequence throws.
                    m_sequenceOpened = false;
                    try
                    {
                        // If this throws, startLive returns before the live feed starts, and
                        // m_switchedToLive stays false.
                        m_player.StopPlayback();
                        m_player.CloseSequence();
                    }
                    catch (Exception e)
                    {
                        Logger.TraceWarning(e, "An error occurred while trying to stop playback and close sequences.");
                        ReInitializePlayerInLive();
                        return;
                    }
                    try
                    {
                        // Live audio is requested only when listening is on and a non-empty audio
                        // encoder Guid is set, and it is requested before the video.
                        if (m_isListeningAudio && AudioEncoderGuid != Guid.Empty)
                            m_player.StartListeningLiveAudio(AudioEncoderGuid);

                        m_player.StartLiveVideo(m_omnicastConnectionInfos.CameraGuid);
                    }
                    catch (Exception e)
                    {
                        Logger.TraceWarning(e, "An exception occurred while trying to start the live video feed from Omnicast");
                        // A failure to start live video does not reinitialize the player; it
                        // records a communication error and puts the engine in Error, leaving the
                        // live and playback flags unchanged.
                        ErrorDetails = new ErrorDetails(ErrorCode.CommunicationError, 5363);
                        State = PlayerState.Error;
                        return;
                    }
                }

                // Reached only when both try blocks succeeded: the speed returns to 1x and the
                // live and playback flags swap. MediaAvailableChanged(true) is raised only if
                // m_mediaAvailable was false.
                PlaySpeed = 1.0f;
                m_switchedToLive = true;
                m_switchedToPlayback = false;
                if (!m_mediaAvailable)
                    InvokeMediaAvailableChanged(new MediaAvailableChangedEventArgs(true));
            });

            // PlayLive, ResumePlaying and SetTimeLineRange all take m_lockDelayedAction before
            // m_lockDispose; keep that order when adding nested locks.
            lock (m_lockDelayedAction)
            {
                lock (m_lockDispose)
                {
                    if (m_player == null)
                        return;
                }
                try
                {
                    // When the player is already logged on, startLive runs synchronously on the
                    // calling thread while m_lockDelayedAction is held.
                    if (m_player.IsLoggedOn)
                        startLive();
                    else
                    {
                        m_toExecuteAfterLogon.Enqueue(startLive);
                        m_player.LogOnAsync();
                    }
                }
                catch (Exception e)
                {
                    Logger.TraceWarning(e, "An error occurred while trying to PlayLive.");
                    ReInitializePlayerInLive();
                    return;
                }
            }
        }

        /// <summary>
        /// Steps one frame forward in recorded video only; live playback throws. The internal state
        /// becomes Paused before the null-player check, so it changes even when the player is gone.
        /// </summary>
        public void PlayNextFrame()
        {
            Logger.TraceInformation("PlayNextFrame() - GUID={0}", m_omnicastConnectionInfos.CameraGuid);
            if (IsPlayingLiveStream)
                throw new NotSupportedException("Cannot PlayNextFrame live video. Buffering needs to be enabled.");

            Logger.TraceInformation("Seek to next frame");
            m_internalState = InternalState.Paused;

            // The archiver switch is looked up at the time of the last rendered frame, because
            // stepping starts from that frame.
            FindArchiverSwitch(LastRenderedFrameTime);

            lock (m_lockDispose)
            {
                if (m_player == null)
                    return;

                try
                {
                    m_player.SeekNextFrame();
                }
                catch (Exception e)
                {
                    Logger.TraceWarning(e, "An error occurred while trying to seek to next frame.");
                    ReInitializePlayerInLive();
                    return;
                }
            }
        }

        /// <summary>
        /// Steps backward through the player's SeekPreviousKeyFrame, so each step lands on a key
        /// frame, not necessarily the frame directly before the current one.
        /// </summary>
        public void PlayPreviousFrame()
        {
            Logger.TraceInformation("PlayPreviousFrame() - GUID={0}", m_omnicastConnectionInfos.CameraGuid);
            if (IsPlayingLiveStream)
                throw new NotSupportedException("Cannot PlayPreviousFrame live video. Buffering needs to be enabled.");

            Logger.TraceInformation("Seek to previous frame");

            m_internalState = InternalState.Paused;

            FindArchiverSwitch(LastRenderedFrameTime);

            lock (m_lockDispose)
            {
                if (m_player == null)
                    return;

                try
                {
                    m_player.SeekPreviousKeyFrame();
                }
                catch (Exception e)
                {
                    Logger.TraceWarning(e, "An error occurred while trying to seek to the previous key frame.");
                    ReInitializePlayerInLive();
                    return;
                }
            }
        }

        /// <summary>
        /// This method is used on tile video allowing to acquire all necessary ressources to be the complete view in live. 
        /// Usage of this method is optional, but can speed up transitions to live from invalid states or playback into live.
        /// <remarks>You can only prepare what you plan on playing.</remarks>
        /// </summary>
        public void PrepareLiveVideo(IList<IMediaPlayerConfiguration> mediaPlayerConfigurations)
        {
        }

        public void PrepareLiveVideo(MediaPlayerConfiguration mediaPlayerConfiguration)
        {
        }

        /// <summary>
        /// When called off the main thread, the method re-posts itself to the dispatcher and
        /// returns. The renderer call therefore happens only on the pass where
        /// NeedToRePushOnMainThread is false.
        /// </summary>
        public void PrepareVideoContainer()
        {
            if (NeedToRePushOnMainThread())
            {
                m_mainWpfDispatcher.BeginInvoke(new Action(PrepareVideoContainer));
                return;
            }

            lock (m_lockDispose)
            {
                if (m_renderer != null)
                    m_renderer.PrepareVideoContainer();
            }
        }

        /// <summary>
        /// Each command is wrapped in delayedAction and appended to m_syncCommandsQueue, so
        /// commands run one after another in arrival order. The method returns without waiting.
        /// Inside each action, the command body may itself be posted to the main dispatcher, in
        /// which case the worker only posts it.
        /// </summary>
        public void ProcessSynchronizedPlaybackCommand(IMediaPlayerPlaybackCommand command)
        {
            Action delayedAction = () =>
            {
                var actionToDetermineThread = new Action(() =>
                {
                    if (command is PlayCommand)
                    {
                        Logger.TraceInformation("Synchronized PlayCommand. GUID={0}",
                                                m_omnicastConnectionInfos.CameraGuid);
                        ResetSynchronization();

                        // This flag is set by a RewindCommand below 10x or by a frame step. The
                        // next Play then seeks to m_lastFrameReceived instead of plainly resuming,
                        // and the flag is cleared after that seek.
                        if (m_quickSynchOnNextPlay)
                        {
                            m_internalState = InternalState.PlayForward;
                            Logger.TraceInformation("Synchronized PlayCommand. Seeking at {0} GUID={1}",
                                m_lastFrameReceived.ToString("yyyy-MM-dd HH:mm:ss.ffff"), m_omnicastConnectionInfos.CameraGuid);
                            Seek(m_lastFrameReceived);
                            m_quickSynchOnNextPlay = false;
                        }
                        else
                        {
                            ResumePlaying(true);
                        }
                    }
                    else if (command is PauseCommand)
                    {
                        Logger.TraceInformation("Synchronized PauseCommand. GUID={0}",
                                                m_omnicastConnectionInfos.CameraGuid);
                        Pause(PlayerState.Paused);
                    }
                    else if (command is SeekCommand)
                    {
                        var seekCommand = (SeekCommand)command;

                        Logger.TraceInformation("Synchronized SeekCommand. Seeking at {0} GUID={1}",
                                                seekCommand.SeekTo.ToString("yyyy-MM-dd HH:mm:ss.ffff"),
                                                m_omnicastConnectionInfos.CameraGuid);

                        // A SeekCommand whose SeekTo equals the previous synchronized seek is
                        // dropped. For example, two commands for the same instant produce a single
                        // Seek. m_lastSeekTime is updated only when a seek actually goes ahead.
                        if (m_lastSeekTime == seekCommand.SeekTo)
                        {
                            Logger.TraceInformation("Synchronized SeekCommand. Ignoring second seek. GUID={0}",
                                                    m_omnicastConnectionInfos.CameraGuid);
                            return;
                        }

                        ResetSynchronization();
                        m_lastSeekTime = seekCommand.SeekTo;
                        Seek(seekCommand.SeekTo);
                    }
                    else if (command is RewindCommand)
                    {
                        ResetSynchronization();
                        var seekCommand = (RewindCommand)command;

                        // Reverse playback needs at least 10x. At 16x the engine rewinds; at 4x it
                        // pauses and sets the flags so the next Play re-syncs by seeking.
                        if (PlaySpeed >= 10f)
                        {
                            // SeekBeforeRewinding selects the Rewind overload that first moves the
                            // player to SeekTo.
                            if (seekCommand.SeekBeforeRewinding)
                            {
                                Logger.TraceInformation(
                                    "Synchronized RewindCommand. Can rewind (PlaySpeed >=10x). Seeking before rewind. GUID={0}",
                                    m_omnicastConnectionInfos.CameraGuid);
                                Rewind(seekCommand.SeekTo);
                            }
                            else
                            {
                                Logger.TraceInformation(
                                    "Synchronized RewindCommand. Can rewind (PlaySpeed >= 10x). Rewinding. GUID={0}",
                                    m_omnicastConnectionInfos.CameraGuid);
                                Rewind();
                            }
                        }
                        else
                        {
                            Logger.TraceInformation(
                                "Synchronized RewindCommand. Cannot rewind (PlaySpeed < 10x). Pausing. GUID={0}",
                                m_omnicastConnectionInfos.CameraGuid);
                            Pause(PlayerState.Paused);
                            m_quickSynchOnNextPlay = true;
                            m_resumePlayingOnSeek = true;
                        }
                    }
                    else if (command is SetPlaySpeedCommand)
                    {
                        var setspeedCommand = (SetPlaySpeedCommand)command;
                        ResetSynchronization();

                        var oldPlaySpeed = PlaySpeed;
                        PlaySpeed = setspeedCommand.PlaySpeed;
                        Logger.TraceInformation("Synchronized SetPlaySpeedCommand. CurrentSpeed={0}. NewSpeed={1}. GUID={2}", oldPlaySpeed, PlaySpeed, m_omnicastConnectionInfos.CameraGuid);
                        // A seek happens only when the speed drops from 4x or more to below 4x
                        // while in FastForward or Rewind. For example, 8x to 2x in FastForward
                        // seeks to m_lastFrameReceived, while 8x to 5x or 2x to 1x only change
                        // PlaySpeed.
                        if (oldPlaySpeed >= 4f && PlaySpeed < 4f && 
                           (State == PlayerState.FastForward || State == PlayerState.Rewind))
                        {
                            Logger.TraceInformation("Synchronized SetPlaySpeedCommand. Going from FastForward (KFO) to AllFrames. Seeking to {0}. GUID={1}", m_lastFrameReceived.ToString("yyyy-MM-dd HH:mm:ss.ffff"), m_omnicastConnectionInfos.CameraGuid);
                            Seek(m_lastFrameReceived);
                        }
                    }
                    else if (command is SwitchToLiveCommand)
                    {
                        Logger.TraceInformation("Synchronized SwitchToLiveCommand. GUID={0}", m_omnicastConnectionInfos.CameraGuid);
                        PlayLive();
                    }
                    else if (command is PlayNextFrameCommand)
                    {
                        Logger.TraceInformation("Synchronized PlayNextFrameCommand. GUID={0}", m_omnicastConnectionInfos.CameraGuid);
                        ResetSynchronization();
                        PlayNextFrame();
                        // The flag is set after the step, so the following PlayCommand seeks from
                        // the last frame received instead of calling ResumePlaying.
                        m_quickSynchOnNextPlay = true;
                    }
                    else if (command is PlayPreviousFrameCommand)
                    {
                        Logger.TraceInformation("Synchronized PlayPreviousFrameCommand. GUID={0}", m_omnicastConnectionInfos.CameraGuid);
                        ResetSynchronization();
                        PlayPreviousFrame();
                        m_quickSynchOnNextPlay = true;
                    }
                });

                if (NeedToRePushOnMainThread())
                    m_mainWpfDispatcher.BeginInvoke(actionToDetermineThread);
                else
                    actionToDetermineThread();
            };
            // m_queuedActionCount counts commands that are queued or running, and only the enqueue
            // that raises it to 1 starts a worker. Example: A arrives (count 1, worker started); B
            // arrives while A runs (count 2, no new worker); the worker then runs B, and the count
            // returns to 0 after B.
            bool fireQueue = false;
            lock (m_lockSyncCommands)
            {
                m_syncCommandsQueue.Enqueue(delayedAction);
                m_queuedActionCount++;
                if (m_queuedActionCount == 1)
                    fireQueue = true;
            }

            if (fireQueue) ///Allow only one thread at a time to execute. Otherwise, because of locks, less then X actions can be executed at a time
                ThreadPool.QueueUserWorkItem(param0 =>
                {
                    Action actionToExecute;
                    while (true)
                    {
                        lock (m_lockSyncCommands)
                        {
                            // The action is dequeued under the lock but run outside it, so other
                            // threads can enqueue commands while one executes.
                            actionToExecute = m_syncCommandsQueue.Count > 0 ? m_syncCommandsQueue.Dequeue() : null;
                        }
                        if (actionToExecute == null)
                            break;

                        actionToExecute();
                        // The decrement happens under m_lockSyncCommands and after the action
                        // has run, so while an action executes the count stays above zero and new
                        // commands are only queued, not given a second worker.
                        lock (m_lockSyncCommands)
                        {
                            m_queuedActionCount--;
                        }
                    }
                });
        }

        public void RegisterAdditionnalRenderingSurface(Canvas renderingSurface)
        {
            lock (m_lockDispose)
            {
                if (m_renderer != null)
                {
                    m_renderer.RegisterAdditionnalRenderingSurface(renderingSurface);

                    // Only in the Paused internal state does registering a surface also call
                    // SetAdditionnalRenderingSurfaceSource at once.
                    if (m_internalState == InternalState.Paused)
                        m_renderer.SetAdditionnalRenderingSurfaceSource();
                }
            }
        }

        public void RemoveLoop()
        {
        }

        /// <summary>
        /// Called to reset the sychronization (frame drops)
        /// </summary>
        public void ResetSynchronization()
        {
            Logger.TraceInformation("Reset synchronization.");
        }

        /// <summary>
        /// Resume playing the video stream at last given play speed.
        /// </summary>
        /// <param name="seekIfRequired"> </param>
        public void ResumePlaying(bool seekIfRequired)
        {
            // If m_toExecuteAfterLogon already holds actions, InternalPlay is queued behind them
            // even when the player is logged on, so it cannot overtake a queued PlayLive or
            // time-line action. Otherwise it runs now, or it is queued and logon is started.
            Logger.TraceInformation("ResumePlaying() - GUID={0}", m_omnicastConnectionInfos.CameraGuid);
            lock (m_lockDelayedAction)
            {
                lock (m_lockDispose)
                {
                    if (m_player == null)
                        return;
                }
                try
                {
                    if (m_toExecuteAfterLogon.Count > 0)
                    {
                        Logger.TraceInformation("\tAlready some actions to execute after being logged on, enqueuing this action.");
                        m_toExecuteAfterLogon.Enqueue(InternalPlay);
                    }
                    else if (m_player.IsLoggedOn)
                    {
                        InternalPlay();
                    }
                    else
                    {
                        Logger.TraceInformation("Proxy is not logged on, enqueue InternalPlay and start logon process.");
                        m_toExecuteAfterLogon.Enqueue(InternalPlay);
                        m_player.LogOnAsync();
                    }
                }
                catch (Exception e)
                {
                    Logger.TraceWarning(e, "An error occurred while trying to resume playing.");
                    ReInitializePlayerInLive();
                    return;
                }
            }
        }

        public bool Rewind()
        {
            // When synchronized and below 10x, the method pauses and sets the quick-sync flags
            // instead of reversing. Otherwise it leaves live if needed and asks the player for
            // key-frame reverse playback. Every path returns false.
            Logger.TraceInformation("Rewind() -- GUID={0}", m_omnicastConnectionInfos.CameraGuid);
            if (m_isSynchronized && PlaySpeed < 10.0f)
            {
                Logger.TraceInformation("Rewind(). Cannot rewind (PlaySpeed < 10x). Pausing. GUID={0}", m_omnicastConnectionInfos.CameraGuid);
                Pause(PlayerState.Paused);
                m_quickSynchOnNextPlay = true;
                m_resumePlayingOnSeek = true;
                return false;
            }

            IsForward = false;
            if (IsPlayingLiveStream)
                SwitchLiveToPlayback();

            lock (m_lockDispose)
            {
                if (m_player == null)
                    return false;

                try
                {
                    // The speed is sent as (int)PlaySpeed * 100. The cast applies before the
                    // multiplication, so 12.5x becomes 12 * 100 = 1200 and 10x becomes 1000.
                    Logger.TraceInformation("Rewind. Can rewind (PlaySpeed >= 10x). FastReverseKeyFrame at {0}x. GUID={1}", (int)PlaySpeed * 100, m_omnicastConnectionInfos.CameraGuid);
                    m_player.FastReverseKeyFrame((int)PlaySpeed * 100);
                }
                catch (Exception e)
                {
                    Logger.TraceWarning(e, "An error occurred while trying to fast reverse key frame.");
                    ReInitializePlayerInLive();
                    return false;
                }
            }
            // The internal state and archiver switch are updated only after the player call
            // succeeded; a null player or an exception returns first and leaves them as they were.
            m_internalState = InternalState.PlayBackward;

            FindArchiverSwitch(LastRenderedFrameTime);

            return false;
        }

        public bool Rewind(DateTime seekTime)
        {
            // When SkipHoles is off, a seekTime outside the playable boundaries raises
            // MediaAvailableChanged(false) and returns before any state changes. Otherwise the
            // method works like Rewind(), but it seeks to seekTime first and then reapplies the
            // current speed through InternalSetPlaySpeed.
            Logger.TraceInformation("Rewind(seekTime = {0})", seekTime.ToString("yyyy-MM-dd HH:mm:ss.ffff"));

            if (!SkipHoles && !IsTimeWithinPlayableBoundaries(seekTime))
            {
                InvokeMediaAvailableChanged(new MediaAvailableChangedEventArgs(false));
                return false;
            }

            if (m_isSynchronized && PlaySpeed < 10.0f)
            {
                Logger.TraceInformation("Rewind(). Cannot rewind (PlaySpeed < 10x). Pausing. GUID={0}", m_omnicastConnectionInfos.CameraGuid);
                Pause(PlayerState.Paused);
                m_quickSynchOnNextPlay = true;
                m_resumePlayingOnSeek = true;
                return false;
            }

            IsForward = false;
            if (IsPlayingLiveStream)
                SwitchLiveToPlayback();

            lock (m_lockDispose)
            {
                if (m_player == null)
                    return false;

                try
                {
                    Logger.TraceInformation("Rewind. Can rewind (PlaySpeed >= 10x). Seeking at {0}. GUID={1}", seekTime.ToString("yyyy-MM-dd HH:mm:ss.ffff"), m_omnicastConnectionInfos.CameraGuid);
                    Logger.TraceInformation("Rewind. Can rewind (PlaySpeed >= 10x). FastReverseKeyFrame at {0}x. GUID={1}", (int)PlaySpeed * 100, m_omnicastConnectionInfos.CameraGuid);
                    // The seek is sent before the reverse request, so the player receives the
                    // start position first.
                    m_player.Seek(seekTime);
                    m_player.FastReverseKeyFrame((int)PlaySpeed * 100);
                }
                catch (Exception e)
                {
                    Logger.TraceWarning(e, "An error occurred while trying to rewind.");
                    ReInitializePlayerInLive();
                    return false;
                }
                InternalSetPlaySpeed(PlaySpeed, false);
            }

            m_internalState = InternalState.PlayBackward;

            // The archiver switch is looked up at the requested time rather than at
            // LastRenderedFrameTime, since the position has just moved to seekTime.
            FindArchiverSwitch(seekTime);

            return false;
        }

        public bool Seek(DateTime seekStartTime)
        {
            CheckThreadAccess();
            // Guid.Empty is passed as the second argument to the two-argument Seek overload.
            return Seek(seekStartTime, Guid.Empty);
        }

        public void SetLoopRange(DateTime startTime, DateTime endTime)
        {
        }

        public void SetTimeLineRange(DateTime begin, DateTime end)
        {
            // Returns silently when no out-of-process wrapper exists. Otherwise the range is
            // checked under m_lockDelayedAction: begin >= end, including equal times, throws
            // InvalidOperationException. The range is stored and marked pending before the player
            // checks, so it is kept even when the player is null.
            CheckThreadAccess();

            lock (m_lockDispose)
            {
                if (m_outOfProcessPlayerWrapper == null)
                    return;
            }

            Logger.TraceInformation("SetTimeLineRange(begin = {0}, end = {1}", Utilities.ToLogTime(begin, true), Utilities.ToLogTime(end, true));

            lock (m_lockDelayedAction)
            {
                if (begin >= end)
                    throw new InvalidOperationException("Impossible to have a begin time bigger or equal to the end time.");

                m_timeLineRange = new DateTimeRange(begin, end);
                m_pendingSetTimeLineRanges = true;

                if (m_outOfProcessPlayerWrapper == null)
                    return;

                lock (m_lockDispose)
                {
                    if (m_player == null)
                        return;

                    try
                    {
                        if (m_player.IsLoggedOn)
                            BeginPopulateBufferBoundaries(m_timeLineRange);
                        else
                        {
                            // The lambda reads m_timeLineRange when it runs, not when it is
                            // queued. A later SetTimeLineRange that arrives before logon completes
                            // therefore changes the range this queued action uses.
                            Action setTimeLineAction = () => BeginPopulateBufferBoundaries(m_timeLineRange);
                            m_toExecuteAfterLogon.Enqueue(setTimeLineAction);
                            m_player.LogOnAsync();
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.TraceWarning(e, "An error occurred while trying to set the time line range.");
                        ReInitializePlayerInLive();
                        return;
                    }
                }
            }
        }

        public void SetViewWindow(int left, int top, int width, int height, bool isCausedByUserInput = true)
        {
            // Off the main thread, the call is re-posted with the same arguments and the method
            // returns.
            if (NeedToRePushOnMainThread())
            {
                Action action = () => SetViewWindow(left, top, width, height, isCausedByUserInput);
                m_mainWpfDispatcher.BeginInvoke(action);
                return;
            }

            Logger.TraceInformation("SetViewWindow(left = {0}, top = {1}, width = {2}, height = {3}", left, top, width, height);

            lock (m_lockDispose)
            {
                if (m_renderer != null)
                {
                    m_renderer.SetViewWindow(left, top, width, height);
                    // m_viewWindow is recorded only when a renderer exists; SnapShot with
                    // applyZoom crops to it.
                    m_viewWindow = new Rectangle(left, top, width, height);
                }
            }
        }

        public Bitmap SnapShot()
        {
            // Uses the renderer's current viewable size, with no date text and no extra data.
            return SnapShot((int)m_renderer.ViewableSize.Width, (int)m_renderer.ViewableSize.Height, false, null);
        }

        /// <summary>
        /// With applyZoom and a recorded view window, the last image is cropped to that window and
        /// scaled to the stream size. For example, a window of (100, 50, 320, 180) on a 1920x1080
        /// stream becomes a 1920x1080 image of that 320x180 region. All of this, including
        /// WriteDataOver, runs under m_lockDispose, and the method returns null when there is no
        /// renderer or image.
        /// </summary>
        public Bitmap SnapShot(bool applyZoom, bool writeDateTime, string additionnalDataOnSnapShot)
        {
            Logger.TraceInformation("SnapShot(applyZoom = {0}, writeDateTime = {1}, additionnalDataOnSnapshot = {2})", applyZoom, writeDateTime, additionnalDataOnSnapShot ?? "");
            Bitmap bmp = null;
            lock (m_lockDispose)
            {
                if (m_renderer != null)
                {
                    bmp = m_renderer.GetLastImage();
                    if (applyZoom && m_viewWindow.HasValue && bmp != null)
                    {
                        bmp = bmp.Crop(new Rectangle(m_viewWindow.Value.Left, m_viewWindow.Value.Top, m_viewWindow.Value.Width, m_viewWindow.Value.Height));
                        bmp = bmp.Resize(new Size((int)StreamDimension.Width, (int)StreamDimension.Height), InterpolationMode.HighQualityBilinear);
                    }
                    if (bmp != null)
                        WriteDataOver(bmp, writeDateTime, additionnalDataOnSnapShot);
                }
            }
            return bmp;
        }

        /// <summary>
        /// Only the image fetch is locked. Resizing, with Low interpolation and no cropping, and
        /// writing the overlay happen outside m_lockDispose.
        /// </summary>
        public Bitmap SnapShot(int width, int height, bool writeDateTime, string additionnalDataOnSnapShot)
        {
            Logger.TraceInformation("SnapShot(width = {0}, height = {1}, writeDateTime = {2}, additionnalDataOnSnapshot = {3})", width, height, writeDateTime, additionnalDataOnSnapShot ?? "");

            Bitmap bmp = null;
            lock (m_lockDispose)
            {
                if (m_renderer != null)
                {
                    bmp = m_renderer.GetLastImage();
                }
            }
            if (bmp != null)
            {
                //Rescale bitmap
                bmp = bmp.Resize(new Size(width, height), InterpolationMode.Low);
                WriteDataOver(bmp, writeDateTime, additionnalDataOnSnapShot);
            }
            return bmp;
        }

        public void Stop()
        {
            // Player errors during stop are logged and do not stop the cleanup that follows.
            Logger.TraceInformation("Stop()");

            lock (m_lockDispose)
            {
                if (m_renderer != null)
                    m_renderer.CancelCurrentFrameRendering();

                if (m_player != null)
                {
                    try
                    {
                        //Pour backup quand c'est playback, pour live quand live
                        m_player.StopLiveVideo();
                        m_player.StopPlayback();
                        m_player.CloseSequence();
                    }
                    catch (Exception e)
                    {
                        Logger.TraceWarning(e, "An error occurred while trying to Stop the player.");
                    }
                    // Cleared whether or not the player calls threw.
                    m_sequenceOpened = false;
                }
            }

            CleanCurrentObjects();

            // State becomes Stopped only when no error has been recorded, so an error stays
            // visible. The Stopped event is raised in every case.
            if (ErrorDetails == null && State != PlayerState.Error)
                State = PlayerState.Stopped;

            InvokeStopped(EventArgs.Empty);
        }
    }
}
