/*
 * Handles seeking, play speed, opening archiver sequences and raising events for the Omnicast
 * player engine. A seek first enters Seek(DateTime, Guid), which builds an action that either
 * plays live or switches to playback and calls OpenSequence. When OpenSequence opens nothing new,
 * InternalSeek seeks the current player directly and stores a follow-up delegate in
 * m_actionToExecuteAfterSeek to restore forward, backward or paused play. Calls into m_player are
 * made under m_lockDispose after a null check, and a failing call leads to
 * ReInitializePlayerInLive. Most event raisers re-post themselves onto the WPF dispatcher when
 * called from another thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Media.CustomEventArgs;
using Lantedor.Media.Diagnostics;
using Lantedor.Media.Engines.Player;
using Lantedor.Media.Enums;
using Lantedor.Media.PlaybackManagers;
using Lantedor.Media.Video;
using Lantedor.Omnicast.Sdk.Types;
using Lantedor.StreamManagement.Playback.Managers;
using Lantedor.Utils;
using ErrorCode = Lantedor.Media.Video.ErrorCode;

namespace Lantedor.Media.Extensions.Omnicast.Engine
{
    internal partial class OmnicastVideoPlayerEngine : IVideoPlayerEngine, IStreamingConnectionStatusNotifier
    {
        /// <summary>
        /// Seeks the already opened sequence to seekTime; Seek reaches it only when OpenSequence
        /// returns false. It reapplies the play speed at once, then leaves a delegate that later
        /// restores the internal play state.
        /// </summary>
        private void InternalSeek(DateTime seekTime)
        {
            Logger.TraceInformation("InternalSeek() - SeekTime: {0}. GUID={1}",
                                    seekTime.ToString("yyyy-MM-dd HH:mm:ss.ffff"), m_omnicastConnectionInfos.CameraGuid);

            // When holes are not skipped, a time outside every sequence in PlaybackSequencesList,
            // or any time while that list is null, is reported as no media and not sought. With
            // SkipHoles set, the time is sought even if it falls in a gap.
            if (!SkipHoles && !IsTimeWithinPlayableBoundaries(seekTime))
            {
                InvokeMediaAvailableChanged(new MediaAvailableChangedEventArgs(false));
                return;
            }

            FindArchiverSwitch(seekTime);

            lock (m_lockDispose)
            {
                // The player can be disposed on another thread, so it is rechecked under
                // m_lockDispose before each use; a null player ends the seek quietly.
                if (m_player == null)
                {
                    return;
                }

                try
                {
                    m_player.Seek(seekTime);
                }
                catch (Exception e)
                {
                    Logger.TraceWarning(e, "An error occurred while trying to execute seek.");
                    // A failing seek re-initializes and returns early, so neither the speed is
                    // reapplied nor an after-seek action stored.
                    ReInitializePlayerInLive();
                    return;
                }

                // Passing false for careAboutState makes InternalSetPlaySpeed send its Play or
                // key-frame command whatever the current State is, so the speed holds after the
                // seek.
                InternalSetPlaySpeed(PlaySpeed, false);
            }

            // Only stored here, replacing any earlier pending delegate; it runs later, so it
            // re-checks the player under m_lockDispose because the player may be gone by then.
            m_actionToExecuteAfterSeek = () =>
            {
                Logger.TraceInformation("Action executed after InternalSeek() - InternalState: {0}. GUID={1}",
                                        m_internalState, m_omnicastConnectionInfos.CameraGuid);
                lock (m_lockDispose)
                {
                    if (m_player == null)
                    {
                        return;
                    }

                    try
                    {
                        switch (m_internalState)
                        {
                            case InternalState.PlayForward:
                                // Above 4x forward play switches to key-frame fast forward. The
                                // cast truncates before multiplying: 6.5x gives (int)6.5 * 100 =
                                // 600, and 8x gives 800.
                                if (PlaySpeed > 4.0f)
                                {
                                    Logger.TraceInformation(
                                        "State:PlayForward after Seek. Calling FastForwardKeyFrame() on GxVideoPlayback. PlaySpeed: {0}. GUID={1}",
                                        PlaySpeed, m_omnicastConnectionInfos.CameraGuid);
                                    m_player.FastForwardKeyFrame((int)PlaySpeed * 100);
                                }
                                else if (PlaySpeed <= 4.0f)
                                {
                                    Logger.TraceInformation(
                                        "State:PlayForward after Seek. Calling Play() on GxVideoPlayback. PlaySpeed: {0}. GUID={1}",
                                        PlaySpeed, m_omnicastConnectionInfos.CameraGuid);
                                    m_player.Play();
                                }
                                else
                                {
                                    // Reached only when PlaySpeed is NaN, since both comparisons
                                    // are false for it.
                                    Logger.TraceWarning(
                                        "State:PlayForward after Seek. Invalid PlaySpeed for PlayForward. PlaySpeed: {0}. GUID={1}",
                                        PlaySpeed, m_omnicastConnectionInfos.CameraGuid);
                                }

                                break;
                            case InternalState.PlayBackward:
                                Logger.TraceInformation(
                                    "State:PlayBackward after Seek. Calling FastReverseKeyFrame() on GxVideoPlayback. PlaySpeed: {0}. GUID={1}",
                                    PlaySpeed, m_omnicastConnectionInfos.CameraGuid);
                                // Backward play after a seek always uses key frames, at PlaySpeed
                                // truncated and times 100, so 16x gives 1600.
                                m_player.FastReverseKeyFrame((int)PlaySpeed * 100);
                                break;
                            case InternalState.Paused:
                                Logger.TraceInformation(
                                    "State:Paused after Seek. Calling Pause() if !ResumePlayingOnSeek. ResumePlayingOnSeek: {0}. GUID={1}",
                                    m_resumePlayingOnSeek, m_omnicastConnectionInfos.CameraGuid);
                                // With m_resumePlayingOnSeek set, the player is left in whatever
                                // state the seek left it rather than paused.
                                if (!m_resumePlayingOnSeek)
                                {
                                    m_player.Pause();
                                }

                                break;
                            default:
                                // Any other internal state throws here; the catch below treats
                                // that like a player failure and re-initializes.
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.TraceWarning(e, "An error occurred while trying to execute a delayed action.");
                        ReInitializePlayerInLive();
                        return;
                    }
                }
            };
        }

        /// <summary>
        /// Picks an archiver speed band from the absolute speed, then sends the matching command to
        /// the player. With careAboutState false the command is sent whatever the current State is;
        /// with true it is sent only while playing.
        /// </summary>
        private void InternalSetPlaySpeed(float playSpeed, bool careAboutState)
        {
            Logger.TraceInformation(
                "InternalSetPlaySpeed() - CurrentPlaySpeed: {0}. PlaySpeed: {1}. CareAboutState: {2}. GUID={3}",
                m_currentPlaySpeed, playSpeed, careAboutState, m_omnicastConnectionInfos.CameraGuid);

            var speedValue = playSpeed;
            speedValue = Math.Abs(speedValue);

            // Backward speeds under 10x are ignored entirely: neither m_currentPlaySpeed nor the
            // player changes. Rewinding at 4x returns here.
            if (!IsForward && speedValue < 10)
            {
                Logger.TraceInformation(
                    "InternalSetPLaySpeed() - IsForward: {0}, speedValue: {1}. Not setting PlaySpeed. Should rewind but PlaySpeed < 10x. GUID={2}",
                    IsForward, speedValue, m_omnicastConnectionInfos.CameraGuid);
                return;
            }

            // First -> Set speed.
            m_currentPlaySpeed = speedValue;

            // Reset archiver speed
            if ((speedValue >= 0.0f) && (speedValue <= 0.125f))
            {
                AssignSpeedToGxVideoPlayback(PlaybackSpeed.E12);
                m_currentPlaySpeed = speedValue;
            }
            else if ((speedValue > 0.125f) && (speedValue <= 0.250f))
            {
                AssignSpeedToGxVideoPlayback(PlaybackSpeed.E25);
                m_currentPlaySpeed = speedValue;
            }
            else if ((speedValue > 0.250f) && (speedValue <= 0.330f))
            {
                AssignSpeedToGxVideoPlayback(PlaybackSpeed.E33);
                m_currentPlaySpeed = speedValue;

            }
            else if ((speedValue > 0.33f) && (speedValue <= 0.500f))
            {
                AssignSpeedToGxVideoPlayback(PlaybackSpeed.E50);
                m_currentPlaySpeed = speedValue;
            }
            else if ((speedValue > 0.5f) && (speedValue <= 1.000f))
            {
                AssignSpeedToGxVideoPlayback(PlaybackSpeed.E100);
                m_currentPlaySpeed = speedValue;
            }
            else if ((speedValue > 1.000f) && (speedValue <= 2.000f))
            {
                AssignSpeedToGxVideoPlayback(PlaybackSpeed.E200);
                m_currentPlaySpeed = speedValue;
            }
            else if ((speedValue > 2.000f) && (speedValue <= 3.000f))
            {
                AssignSpeedToGxVideoPlayback(PlaybackSpeed.E300);
                m_currentPlaySpeed = speedValue;
            }
            else if ((speedValue > 3.000f) && (speedValue <= 4.000f))
            {
                AssignSpeedToGxVideoPlayback(PlaybackSpeed.E400);
                m_currentPlaySpeed = speedValue;
            }
            else if ((speedValue > 4.000f) && (speedValue <= 10.000f))
            {
                AssignSpeedToGxVideoPlayback(PlaybackSpeed.E1000);
                m_currentPlaySpeed = speedValue;
            }

            // The forward command is sent when already playing forward or when state is ignored.
            // It is skipped while the internal state is PlayBackward, which the next block
            // handles.
            if ((State == PlayerState.PlayingForward) || (!careAboutState))
            {
                if (m_internalState != InternalState.PlayBackward)
                {
                    lock (m_lockDispose)
                    {
                        if (m_player == null)
                        {
                            return;
                        }

                        try
                        {
                            // Need to call FastForwardKeyFrame for PlaySpeed > 4x
                            if (speedValue > 4)
                            {
                                Logger.TraceInformation(
                                    "InternalSetPlaySpeed() - SpeedValue > 4x. Calling FastForwardKeyFrame at {0}x. GUID={1}",
                                    speedValue, m_omnicastConnectionInfos.CameraGuid);
                                m_player.FastForwardKeyFrame((int)speedValue * 100);
                                m_currentPlaySpeed = speedValue;
                            }
                            else if (speedValue <= 4)
                            {
                                Logger.TraceInformation(
                                    "InternalSetPlaySpeed() - SpeedValue <= 4x. Calling Play(). Speed: {0}x. GUID={1}",
                                    speedValue, m_omnicastConnectionInfos.CameraGuid);

                                m_player.Play();
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.TraceWarning(e, "An error occurred while trying to execute Play or FastForwardKeyFrame.");
                            ReInitializePlayerInLive();
                            return;
                        }
                    }
                }
            }

            // Runs for either playing state, or when state is ignored, but acts only when the
            // internal state is PlayBackward. At 16x it sends FastReverseKeyFrame(1600).
            if ((State == PlayerState.PlayingForward) || (State == PlayerState.PlayingBackward) ||
                     (!careAboutState))
            {
                if (m_internalState == InternalState.PlayBackward)
                {
                    lock (m_lockDispose)
                    {
                        if (m_player == null)
                        {
                            return;
                        }

                        try
                        {
                            Logger.TraceInformation("InternalSetPlaySpeed() - Rewinding. Calling FastReverseKeyFrame at {0}x. GUID={1}", 
                                                    speedValue, m_omnicastConnectionInfos.CameraGuid);
                            m_player.FastReverseKeyFrame((int)speedValue * 100);
                        }
                        catch (Exception e)
                        {
                            Logger.TraceWarning(e, "An error occurred while trying to execute FastReverseKeyFrame.");
                            ReInitializePlayerInLive();
                            return;
                        }
                    }

                    // Recorded only after FastReverseKeyFrame succeeded; a failure returns first.
                    m_currentPlaySpeed = speedValue;
                }
            }
        }

        /// <summary>
        /// The same pattern recurs in most raisers. Called off the dispatcher thread, it posts a
        /// copy of itself with BeginInvoke and returns at once. The posted call passes the check
        /// and raises the event. With no dispatcher set, the event is raised on the calling thread.
        /// </summary>
        private void InvokeBufferingProgressChanged(int progress)
        {
            if (NeedToRePushOnMainThread())
            {
                m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeBufferingProgressChanged(progress)));
                return;
            }

            var handler = BufferingProgressChanged;

            if (handler != null)
            {
                handler(this, new BufferingProgressChangedEventArgs(progress));
            }
        }

        /// <summary>
        /// With no subscriber the frame arguments are disposed here; when there is one, disposing
        /// them is left to the subscribers.
        /// </summary>
        private void InvokeFrameDecoded(FrameDecodedEventArgs e)
        {
            if (NeedToRePushOnMainThread())
            {
                m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeFrameDecoded(e)));
                return;
            }

            if (m_frameDecoded != null)
            {
                m_frameDecoded(this, e);
            }
            else
            {
                e.Dispose();
            }
        }

        /// <summary>
        /// Raised on the calling thread with no dispatcher hop. EnsureVisibility is called only
        /// when someone subscribes, and the new arguments carry only the SDK frame time and false.
        /// </summary>
        private void InvokeFramereceived(Lantedor.Omnicast.Sdk.Events.FrameDecodedEventArgs e)
        {
            var handler = FrameReceived;
            if (handler != null)
            {
                // Means we can play video in a video renderer, otherwise we shouldn't
                // Allow the renderer to not show min fps
                if (m_renderer != null)
                {
                    m_renderer.EnsureVisibility();
                }
                handler(this, new FrameReceivedEventArgs(e.FrameTime, false));
            }
        }

        private void InvokeLivePlaybackModeToggled()
        {
            if (NeedToRePushOnMainThread())
            {
                m_mainWpfDispatcher.BeginInvoke(new Action(InvokeLivePlaybackModeToggled));
                return;
            }

            var handler = LivePlaybackModeToggled;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// m_mediaAvailable is updated on the dispatcher thread, before subscribers are notified.
        /// </summary>
        private void InvokeMediaAvailableChanged(MediaAvailableChangedEventArgs e)
        {
            if (NeedToRePushOnMainThread())
            {
                m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeMediaAvailableChanged(e)));
                return;
            }

            m_mediaAvailable = e.MediaAvailable;

            var handler = MediaAvailableChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Clears m_pendingSetTimeLineRanges, which OpenSequence reads to decide whether to
        /// remember a time it could not match. The one-shot handler from ReInitializePlayerInLive
        /// also waits on this event.
        /// </summary>
        private void InvokePlaybackSequenceListRetreived()
        {
            if (NeedToRePushOnMainThread())
            {
                m_mainWpfDispatcher.BeginInvoke(new Action(InvokePlaybackSequenceListRetreived));
                return;
            }
            m_pendingSetTimeLineRanges = false;
            var handler = PlaybackSequenceListRetrieved;
            if (handler != null)
            {
                handler(this, new PlaybackSequenceListRetrievedEventArgs(PlaybackSequencesList));
            }
        }

        /// <summary>
        /// Always posts with BeginInvoke, even when already on the dispatcher thread, so state
        /// changes reach subscribers after the current work finishes, in the order they were
        /// posted.
        /// </summary>
        private void InvokePlayerStateChanged(PlayerStateChangedEventArgs e)
        {
            m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokePlayerStateChanged(e, (0))));
        }

        /// <summary>
        /// Raises StateChanged on the calling thread; the overload above calls it only from the
        /// posted delegate.
        /// </summary>
        private void InvokePlayerStateChanged(PlayerStateChangedEventArgs e, int id)
        {
            var handler = StateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void InvokeStarted(EventArgs e)
        {
            if (NeedToRePushOnMainThread())
            {
                m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeStarted(e)));
                return;
            }

            var handler = Started;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void InvokeStartedSinceRefreshed(StartedSinceRefreshedEventArgs e)
        {
            if (NeedToRePushOnMainThread())
            {
                m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeStartedSinceRefreshed(e)));
                return;
            }

            var handler = StartedSinceRefreshed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void InvokeStopped(EventArgs e)
        {
            if (NeedToRePushOnMainThread())
            {
                m_mainWpfDispatcher.BeginInvoke(new Action(() => InvokeStopped(e)));
                return;
            }

            var handler = Stopped;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raised on the calling thread with no dispatcher check.
        /// </summary>
        private void InvokeVideoDimensionRefreshed()
        {
            EventHandler<VideoDimensionRefreshedEventArgs> handler = VideoDimensionRefreshed;
            if (handler != null)
                handler(this, new VideoDimensionRefreshedEventArgs(StreamDimension, RenderingDimension));
        }

        /// <summary>
        /// A null list counts as not playable; otherwise the time is playable if any sequence
        /// contains it.
        /// </summary>
        private bool IsTimeWithinPlayableBoundaries(DateTime time)
        {
            var list = PlaybackSequencesList;
            return list != null && list.Any(bound => bound.ContainsTime(time));
        }

        /// <summary>
        /// False when no dispatcher is set, so events are then raised inline.
        /// </summary>
        private bool NeedToRePushOnMainThread()
        {
            return m_mainWpfDispatcher != null && !m_mainWpfDispatcher.CheckAccess();
        }

        /// <summary>
        /// Returns true when it handled the request: it opened a sequence, set
        /// NoVideoSequenceAvailable, or lost the player after choosing bounds. It returns false
        /// when the open sequence can simply be sought, and also when the player is missing or
        /// fails, so Seek then falls back to InternalSeek.
        /// </summary>
        private bool OpenSequence(DateTime specifiedTime, Guid archiverGuid)
        {
            Logger.TraceInformation("OpenSequence>> SpecifiedTime: {0}, Archiver guid: {1}",
                                    specifiedTime.ToLogTime(), archiverGuid);

            PlaybackState playbackState;
            lock (m_lockDispose)
            {
                if (m_player == null)
                {
                    return false;
                }

                try
                {
                    // The state is read once under the lock, and the decision to reopen below uses
                    // this snapshot.
                    playbackState = m_player.State;
                }
                catch (Exception e)
                {
                    Logger.TraceWarning(e, "An error occurred while trying to get the State.");
                    ReInitializePlayerInLive();
                    return false;
                }
            }

            KeyValuePair<IDateTimeRange, PlaybackSource<Uri>>? match;
            // Under m_boundariesLock, a time that finds no bounds while timeline ranges are still
            // pending is kept in m_openSequenceAfterTimelineRangeSet.
            lock (m_boundariesLock)
            {
                match = GetClosestBoundaries(specifiedTime, archiverGuid);
                if (match == null && m_pendingSetTimeLineRanges)
                {
                    m_openSequenceAfterTimelineRangeSet = specifiedTime;
                }
            }

            // No bounds means no video; returning true keeps Seek from trying InternalSeek on a
            // time with nothing to play.
            if (match == null)
            {
                Logger.TraceInformation("\tDid not find bounds for the specified parameters. Changing to NoVideoSequenceAvailable.");
                State = PlayerState.NoVideoSequenceAvailable;
                return true;
            }

            var firstBoundaries = match.Value;
            var archiverGuidToOpen = GetGuidFromUri(firstBoundaries.Value.Location);

            var archiverGuidChanged = false;
            // Moving to a different archiver closes the current sequence and clears
            // m_sequenceOpened, and archiverGuidChanged then forces a reopen below. On the first
            // open, m_currentArchiver is null and nothing is closed.
            if (m_currentArchiver != null && archiverGuidToOpen != m_currentArchiver.Value)
            {
                // About to open a different archiver. Call CloseSequence
                m_sequenceOpened = false;
                try
                {
                    m_player.CloseSequence();
                }
                catch (Exception e)
                {
                    Logger.TraceWarning(e, "An error occurred while trying to execute CloseSequence.");
                    ReInitializePlayerInLive();
                    return false;
                }

                archiverGuidChanged = true;
            }

            // A sequence is opened when the player is starting or not initialized, the archiver
            // changed, or no sequence is open. Otherwise it returns false so the caller seeks
            // inside the open sequence.
            if (playbackState == PlaybackState.StartingArchiver ||
                playbackState == PlaybackState.NotInitialized ||
                (archiverGuidChanged) ||
                m_sequenceOpened == false)
            {
                var startTimeBounds = firstBoundaries.Key.StartTime;
                var endTimeBounds = firstBoundaries.Key.EndTime;

                // If size of the boundaries is too big, we want to create boundaries for that day
                if ((firstBoundaries.Key.EndTime - firstBoundaries.Key.StartTime) > TimeSpan.FromDays(1))
                {
                    startTimeBounds = specifiedTime;
                    endTimeBounds = specifiedTime + TimeSpan.FromDays(1);
                    if (endTimeBounds > firstBoundaries.Key.EndTime)
                    {
                        endTimeBounds = firstBoundaries.Key.EndTime;
                    }
                }

                lock (m_lockDispose)
                {
                    // Pending frame rendering is cancelled even if the player turns out to be
                    // gone.
                    if (m_renderer != null)
                    {
                        m_renderer.CancelCurrentFrameRendering();
                    }

                    if (m_player == null)
                    {
                        // Returns true so Seek does not go on to InternalSeek without a player.
                        return true;
                    }

                    m_currentArchiver = GetGuidFromUri(firstBoundaries.Value.Location);
                    try
                    {
                        Logger.TraceInformation("\tPlayer OpenSequenceArchiver, startTime: {0}, endTime: {1}, archiver: {2}", 
                                                startTimeBounds.ToLogTime(), endTimeBounds.ToLogTime(), m_currentArchiver.Value);

                        // We want the state ReadyToPlay to be reentrancy on archiver switch. In order to do that
                        // we go in the state WaitingForArchiverData before calling OpenSequence. It always goes
                        // to ReadyToPlay after a successful OpenSequence().
                        if (!m_isSynchronized)
                        {
                            State = PlayerState.WaitingForArchiverData;
                        }
                        m_player.OpenSequenceArchiver(m_omnicastConnectionInfos.CameraGuid,
                                                      m_currentArchiver.Value, startTimeBounds,
                                                      endTimeBounds, true);
                    }
                    catch (Exception e)
                    {
                        Logger.TraceWarning(e, "An error occurred while trying to execute OpenSequenceArchiver.");
                        ReInitializePlayerInLive();
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Re-issues a seek or rewind to m_latestSynchTime, but only while playing; every other
        /// state does nothing.
        /// </summary>
        private void QuickSynch()
        {
            Logger.TraceInformation("QuickSynch(), current state is {0}", State);
            switch (State)
            {
                case PlayerState.PlayingForward:
                    Seek(m_latestSynchTime);
                    break;
                case PlayerState.PlayingBackward:
                    Rewind(m_latestSynchTime);
                    break;
            }
        }

        private void ReInitializePlayerInLive()
        {
            // Every failure path in this file enters here with a retry count of 3.
            ReInitializePlayerInLive(3);
        }

        private void ReInitializePlayerInLive(int retryCount)
        {
            Logger.TraceInformation("ReInitializePlayerInLive() - Retry #{0}. GUID={1}", retryCount, m_omnicastConnectionInfos.CameraGuid);

            // A count of zero ends the attempts: the engine reports DeviceError 9455 and the Error
            // state.
            if (retryCount == 0)
            {
                // Error number 9455 : "Failed to start player"
                ErrorDetails = new ErrorDetails(ErrorCode.DeviceError, 9455);
                State = PlayerState.Error;
                Logger.TraceError("Failed to start Omnicast player engine.");
                return;                
            }

            DateTime lastTimeRendered;
            bool isPlayingLive;
            DateTimeRange timeLineRange;

            // The last frame time, the live flag and a copy of the timeline range are taken under
            // m_lockDispose before Initialize, so the restore below uses the values from before
            // the error.
            lock (m_lockDispose)
            {
                lastTimeRendered = m_lastFrameReceived;
                isPlayingLive = IsPlayingLiveStream;
                timeLineRange = new DateTimeRange(m_timeLineRange);

                Logger.TraceWarning("The player encountered an error. Reinitializing.");
                if (!Initialize(m_mediaPlayerConfiguration, retryCount))
                {
                    return;
                }
            }

            if (isPlayingLive)
            {
                PlayLive();
            }
            else
            {
                // Declared null first so the lambda can refer to itself and unsubscribe, making it
                // run once. When the sequence list arrives, it seeks to the last rendered frame
                // and resumes playing.
                EventHandler<PlaybackSequenceListRetrievedEventArgs> sequenceListRetreived = null;
                sequenceListRetreived =
                    (param0, param1) =>
                    {
                        Seek(lastTimeRendered);
                        ResumePlaying(true);

                        PlaybackSequenceListRetrieved -= sequenceListRetreived;
                    };

                PlaybackSequenceListRetrieved += sequenceListRetreived;
            }

            // Both paths restore the previous timeline range. In the playback path the one-shot
            // handler is already subscribed before this call.
            SetTimeLineRange(timeLineRange.StartTime, timeLineRange.EndTime);
        }

        /// <summary>
        /// Returns false on every path; the work happens in the action, which runs now if logged on
        /// and is otherwise queued until logon.
        /// </summary>
        private bool Seek(DateTime seekStartTime, Guid archiverGuid)
        {
            if (m_outOfProcessPlayerWrapper == null)
            {
                return false;
            }
            Logger.TraceInformation("Seek(seekStartTime = {0})", seekStartTime.ToLogTime());
            var action = new Action(() =>
            {
                Logger.TraceInformation("\tExecuting seek action with time {0}", seekStartTime.ToLogTime());

                // If seekTime is DateTime.Max value, then the user wants Live. Otherwise, it's a playback request.
                if (seekStartTime == DateTime.MaxValue)
                {
                    PlayLive();
                }
                else
                {
                    // The first playback seek leaves live, and sets forward play so the later
                    // after-seek action plays forward.
                    if (!m_switchedToPlayback)
                    {
                        SwitchLiveToPlayback();
                        m_internalState = InternalState.PlayForward;        // After a seek, we want to Play at normal speed forward
                    }

                    // Stop playing live
                    IsPlayingLiveStream = false;

                    // In OpenSequence we'll have to check if we're allowed to play at the requested time
                    m_seekTimeAfterOpenSequence = seekStartTime;
                    if (!OpenSequence(seekStartTime, archiverGuid))
                    {
                        InternalSeek(seekStartTime);
                    }
                }
            });
            // Locks are taken as m_lockDelayedAction, then m_lockDispose, and the action runs with
            // both held. Its own m_lockDispose blocks re-enter, since Monitor locks are reentrant
            // for the same thread.
            lock (m_lockDelayedAction)
            {
                lock (m_lockDispose)
                {
                    if (m_outOfProcessPlayerWrapper == null)
                    {
                        return false;
                    }

                    try
                    {
                        if (m_player.IsLoggedOn)
                        {
                            action();
                        }
                        else
                        {
                            Logger.TraceInformation("\tSeek cannot be executed now because we are logging on the proxy. Enqueuing action.");
                            // When not logged on, the action waits in m_toExecuteAfterLogon and an
                            // asynchronous logon is started instead of running the seek now.
                            m_toExecuteAfterLogon.Enqueue(action);
                            m_player.LogOnAsync();
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.TraceWarning(e, "An error occured while trying to execute Seek(seektime, archiverGuid).");
                        ReInitializePlayerInLive();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A failure is only logged, and the flag keeps its earlier value.
        /// </summary>
        private void SetIsReadyToRender(bool isReady)
        {
            try
            {
                m_outOfProcessPlayerWrapper.RenderingCoordinator.IsReadyToRender = isReady;
            }
            catch (Exception e)
            {
                Logger.TraceWarning(e, "Error while trying to set the IsReadyToRender flag. Releasing external decoder service.");
            }
        }


        private void SwitchLiveToPlayback()
        {
            // Runs once per switch: m_switchedToPlayback blocks repeats until something else
            // clears it.
            if (m_switchedToPlayback)
            {
                return;
            }

            // The flags and the Opening state change before any player call. They stay changed if
            // StopLiveVideo fails and the player is re-initialized.
            m_switchedToPlayback = true;
            m_switchedToLive = false;
            State = PlayerState.Opening;

            // Before calling StopLiveVideo in player, we need to stop what we asked it to play(live)
            IsPlayingLiveStream = false;

            // Need to access this value in the dispatcher thread (rendering thread)
            lock (m_lockPlaybackStarting)
            {
                m_receivedRenderingStarted = false;
                m_backupStateForRenderingStarted = PlayerState.Opening;
            }

            lock (m_lockDispose)
            {
                if (m_renderer != null)
                {
                    m_renderer.CancelCurrentFrameRendering();
                }

                // We can Dispose the Player at the same time we do this, an error can occur, but we're protected
                if (m_player == null)
                {
                    return;
                }

                try
                {
                    m_player.StopLiveVideo();

                    // Live audio is stopped only if it was being listened to.
                    if (m_isListeningAudio)
                    {
                        m_player.StopListeningLiveAudio();
                    }
                }
                catch (Exception e)
                {
                    Logger.TraceWarning(e, "An error occurred while trying to execute SwitchLiveToPlayback.");
                    ReInitializePlayerInLive();
                    return;
                }
            }
        }
    }
}
