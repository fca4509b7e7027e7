/*
 * Handles clock synchronization, audio switching, player event wiring, timeline sequence queries
 * and archiver switching for the Omnicast player engine. ReceiveSyncTime starts the quick sync
 * timer on its first resync call and records the latest sync time, and StopSynchronization tears
 * those timers down again. BeginPopulateBufferBoundaries sends one timeline query at a time under
 * m_boundariesLock and queues any other ranges until it is free. FindArchiverSwitch,
 * CheckArchiverSwitch and GetClosestBoundaries read m_playbackSequenceListCache to choose the next
 * archiver switch or sequence, and CheckArchiverSwitch seeks when the frame time crosses an
 * anchor. Most calls on m_player run under m_lockDispose after a null check, because
 * CleanCurrentObjects clears m_player under that same lock.
 */
namespace Lantedor.Media.Extensions.Omnicast.Engine {
    using Lantedor;
    using Lantedor.Codec;
    using Lantedor.Diagnostics;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Media;
    using Lantedor.Media.Diagnostics;
    using Lantedor.Media.Engines.Player;
    using Lantedor.Media.Engines.Player.Configuration;
    using Lantedor.Media.Enums;
    using Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents;
    using Lantedor.Media.IPC;
    using Lantedor.Media.Rendering;
    using Lantedor.Media.Video;
    using Lantedor.Omnicast.Sdk.Events;
    using Lantedor.Omnicast.Sdk.Types;
    using Lantedor.Platform.Common.Diagnostics;
    using Lantedor.Platform.Common.Services.IServices;
    using Lantedor.StreamManagement.Playback.Managers;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Threading;
    using ErrorCode = Lantedor.Media.Video.ErrorCode;

    internal partial class OmnicastVideoPlayerEngine : IVideoPlayerEngine, IAbstractMediaPlayerEngine, IDisposable, IStreamingConnectionStatusNotifier {
        /// <summary>
        /// The m_isSynchronized flag makes repeated calls no-ops. The timeline range timer is
        /// disposed and set to null, while the quick sync timer is only stopped, so ReceiveSyncTime
        /// can start it again later.
        /// </summary>
        public void StopSynchronization() {
            if (m_isSynchronized) {
                m_isSynchronized = false;

                Logger.TraceInformation("BEGIN>> StopSynchronization");

                if (m_timelineRangeTimer != null) {
                    Logger.TraceInformation("\tStopping timeline range timer.");
                    // Change(-1, -1) sets both the due time and the period to infinite, so no
                    // further callback is scheduled before the timer is disposed.
                    m_timelineRangeTimer.Change(-1, -1);
                    m_timelineRangeTimer.Dispose();
                    m_timelineRangeTimer = null;
                }

                if (m_quickSyncTimer != null) {
                    Logger.TraceInformation("\tStopping quick synch timer.");
                    m_quickSyncTimer.IsEnabled = false;
                    m_quickSyncTimer.Stop();
                }

                Logger.TraceInformation("END>> StopSynchronization");
            }
        }

        /// <summary>
        /// Only calls with attemptResync set have any effect. The first such call marks the engine
        /// synchronized and arms the quick sync timer with a 20-second interval, and every such
        /// call, including the first, stores time in m_latestSynchTime.
        /// </summary>
        public void ReceiveSyncTime(DateTime time, bool forward, bool attemptResync) {
            if (!attemptResync) {
                return;
            }
            if (!m_isSynchronized) {
                m_isSynchronized = true;

                Logger.TraceInformation("Synchronize to time called for first time, starting timers.");

                // Expects m_quickSyncTimer to already exist; it is reused across sessions because
                // StopSynchronization stops it without releasing it.
                if (!m_quickSyncTimer.IsEnabled) {
                    m_quickSyncTimer.Interval = TimeSpan.FromSeconds(20);
                    m_quickSyncTimer.IsEnabled = true;
                    m_quickSyncTimer.Start();
                }
            }

            m_latestSynchTime = time;
        }

        /// <summary>
        /// The listening flag is cleared before the lock so the intent is kept even when no player
        /// exists. An early return on a null player or a failed AudioEnabled write means live audio
        /// listening is stopped only after audio was disabled.
        /// </summary>
        internal void DisableAudio() {
            m_isListeningAudio = false;
            lock (m_lockDispose) {
                if (m_player == null)
                    return;
                try {
                    m_player.AudioEnabled = false;
                } catch (Exception e) {
                    Logger.TraceWarning(e, "An error occurred while trying to disable audio.");
                    return;
                }
            }

            // Runs after m_lockDispose has been released, and only when an audio encoder is
            // configured (a non-empty GUID).
            if (AudioEncoderGuid != Guid.Empty)
                try {
                    m_player.StopListeningLiveAudio();
                } catch (Exception e) {
                    Logger.TraceWarning(e, "An error occurred while trying to disable audio.");
                }
        }

        /// <summary>
        /// Unlike DisableAudio, all player calls here stay inside m_lockDispose. Live audio
        /// listening starts only for a live stream with a known encoder, so in playback only
        /// AudioEnabled changes.
        /// </summary>
        internal void EnableAudio() {
            m_isListeningAudio = true;
            lock (m_lockDispose) {
                if (m_player == null) {
                    return;
                }
                try {
                    m_player.AudioEnabled = true;

                    if (AudioEncoderGuid != Guid.Empty && IsPlayingLiveStream) {
                        m_player.StartListeningLiveAudio(AudioEncoderGuid);
                    }
                } catch (Exception e) {
                    Logger.TraceWarning(e, "An error occurred while trying to enable audio.");
                }
            }
        }

        private static Guid GetGuidFromUri(Uri uri) {
            return new Guid(uri.Host);
        }

        private static Uri GetUriFromArchiverGuid(Guid archiverGuid) {
            return new Uri(string.Format("omnp://{0}", archiverGuid.ToString("D")));
        }

        /// <summary>
        /// Forwards the speed under the dispose lock; a null player is skipped, and a failure is
        /// logged and swallowed.
        /// </summary>
        private void AssignSpeedToGxVideoPlayback(PlaybackSpeed speedToAssign) {
            Logger.TraceInformation(string.Format("AssignSpeedToGxVideoPlayback. PlaybackSpeed={0}. GUID={1}", speedToAssign, m_omnicastConnectionInfos.CameraGuid));

            lock (m_lockDispose) {
                if (m_player == null)
                    return;
                try {
                    m_player.SetPlaySpeed(speedToAssign);
                } catch (Exception e) {
                    Logger.TraceWarning(e, "An error occurred while trying to AssignSpeedToGxVideoPlayback.");
                    return;
                }
            }
        }

        /// <summary>
        /// Frame-level handlers (YUV and RGB frames, RGB renderless reinit) are added only for
        /// in-process renderless output, and DetachEvents tests the same condition. If subscribing
        /// throws, the exception is logged and the handlers added before the failure stay attached.
        /// </summary>
        private unsafe void AttachEvents() {
            if (m_player != null) {
                try {
                    if (!m_mediaPlayerConfiguration.OutOfProcess && m_mediaPlayerConfiguration.IsRenderlessOutput) {
                        m_player.YuvVideoFrameReceived += OnYuvVideoFrameReceived;
                        m_player.RgbVideoFrameReceived += OnRgbVideoFrameReceived;
                        m_player.ReinitWithRgbRenderlessOutputNeeded += OnReinitWithRgbRenderlessOutputNeeded;
                    }

                    m_player.PlaybackStarted += OnPlaybackRenderingStarted;
                    m_player.VideoDimensionsChanged += OnVideoDimensionReceived;
                    m_player.AsyncSequenceOpened += OnAsynchSequenceOpened;
                    m_player.FrameRateReceived += OnFrameRateReceived;
                    m_player.BitRateReceived += OnBitRateReceived;
                    m_player.VideoPlaybackStateChanged += OnVideoPlayerStateChanged;
                    m_player.NetworkChannelClosed += OnNetworkChannelClosed;
                    m_player.LiveVideoStarted += OnLiveVideoStarted;
                    m_player.LiveVideoStopped += OnLiveVideoStopped;
                    m_player.CameraBlocked += OnCameraBlocked;
                    m_player.CameraUnblocked += OnCameraUnblocked;
                    m_player.ProxyLoggedOff += OnProxyLoggedOff;
                    m_player.ProxyLoggedOn += OnProxyLoggedOn;
                    m_player.ProxyLogonFailed += OnProxyLogOnFailed;
                    m_player.UnitPlaybackUnavailable += OnUnitPlaybackUnavailable;
                    m_player.VirtualCameraNoOutputReceived += OnVirtualCameraNoOutputReceived;
                    m_player.SequenceQueryResultReceived += OnSequenceQueryResultReceived;
                } catch (Exception e) {
                    Logger.TraceWarning(e, "An error occurred while trying to add event handlers to the Lantedor service.");
                }
            }
        }

        /// <summary>
        /// ErrorDetails is set before State moves to MediaError, so the error code is already in
        /// place when the state changes.
        /// </summary>
        private void OnUnitPlaybackUnavailable(object sender, Media.CustomEventArgs.UnitPlaybackUnavailableEventArgs e) {
            ErrorDetails = new ErrorDetails(ErrorCode.UnitPlaybackUnavailable);
            State = PlayerState.MediaError;
        }

        /// <summary>
        /// Allows only one sequence query in flight. While m_waitingForQueryResults is set, new
        /// ranges go into m_sequenceQueriesQueue and the method returns without querying.
        /// </summary>
        private void BeginPopulateBufferBoundaries(DateTimeRange range) {
            try {
                /* Only lock when accessing the tempsResultsList, we don't want to stop drawing, 
                 * while we're waiting for archiver results */

                lock (m_boundariesLock) {
                    if (m_waitingForQueryResults) {
                        // Simply queue the request for later.
                        m_sequenceQueriesQueue.Enqueue(range);
                        return;
                    } else {
                        if (m_archiversGuid == null) {
                            // The archiver list is read lazily from the player once;
                            // CleanCurrentObjects sets it back to null so the next player is asked
                            // again.
                            m_archiversGuid = m_player.ArchiversList;
                        }

                        /* We modify the buffer boundaries, to have all buffering occur in one sequence */
                        range.StartTime -= TimeSpan.FromSeconds(1);

                        // Stores the widened range; a request for 10:00:00 to 10:05:00 is recorded
                        // and queried as 09:59:59 to 10:05:00.
                        m_lastRequest = range;

                        m_waitingForQueryResults = true;

                        // Cleared before the new query so results from an earlier request are not
                        // mixed with this one.
                        m_tempResultsList.Clear();

                        Logger.TraceInformation("Executing sequence query with range: {0}", range);
                        m_player.SetTimeLineRange(range.StartTime, range.EndTime);
                    }
                }
            } catch (Exception e) {
                // Clears the waiting flag so a failed query does not make every later request
                // queue forever; this write happens outside m_boundariesLock.
                m_waitingForQueryResults = false;
                Logger.TraceWarning(e, "The timeline could not be set due to an exception.");
            }
        }

        /// <summary>
        /// Returns true only after issuing a Seek to a different archiver. In normal mode it tests
        /// only m_currentArchiverSwitch, chosen by FindArchiverSwitch. Playing forward, it switches
        /// once the frame time reaches the anchor, moving to the source after it; rewinding, it
        /// switches once the frame time is at or before the anchor, moving to the source before it.
        /// States other than Playing and RewindPlaying return false.
        /// </summary>
        private bool CheckArchiverSwitch(DateTime currentFrameTime, bool forceSwitchIfDataPresent) {
            if (!forceSwitchIfDataPresent) {
                if(m_currentArchiverSwitch == null) {
                    return false;
                }
                // To switch archivers, the next switch point must be past the switch point
                // and the new archiver must be different than the current one.
                switch (State) {
                    case PlayerState.Playing: {
                            if (m_currentArchiverSwitch.AnchorTime <= currentFrameTime) {
                                // The new source is the next one in the list
                                var newArchiverGuid = GetGuidFromUri(m_currentArchiverSwitch.PlaybackSourceAfterTime.Location);
                                if (!m_currentArchiver.HasValue || m_currentArchiver != newArchiverGuid) {
                                    Logger.TraceInformation("\tAnchor time exceeded, switching of archiver to {0}, at time: {1}", newArchiverGuid, m_currentArchiverSwitch.NextSequenceTime.ToString("HH:mm:ss.ffff"));
                                    Seek(m_currentArchiverSwitch.NextSequenceTime, newArchiverGuid);

                                    return true;
                                }
                            }
                        }
                        break;
                    case PlayerState.RewindPlaying: {
                            if (m_currentArchiverSwitch.AnchorTime >= currentFrameTime) {
                                // The new source is the previous one in the rewind mode
                                var newArchiverGuid = GetGuidFromUri(m_currentArchiverSwitch.PlaybackSourceBeforeTime.Location);
                                if (!m_currentArchiver.HasValue || m_currentArchiver != newArchiverGuid) {
                                    Logger.TraceInformation("\tAnchor time exceeded, switching of archiver to {0}, at time: {1}", newArchiverGuid, m_currentArchiverSwitch.PreviousSequenceTime.ToString("HH:mm:ss.ffff"));
                                    Seek(m_currentArchiverSwitch.PreviousSequenceTime, newArchiverGuid);

                                    return true;
                                }
                            }
                        }
                        break;
                }
            } else {
                // Forced mode scans every cached switch instead of the current one. With anchors
                // at 10:00 and 10:10 and a frame at 10:05 playing forward, 10:00 is skipped and
                // 10:10 wins, provided its after-source differs from the current archiver.
                // Rewinding scans from the end and takes the first anchor before the frame.
                switch (State) {
                    case PlayerState.Playing:
                        for (var item = m_playbackSequenceListCache.ArchiverSwitchInfos.First; item != null; item = item.Next) {
                            var newArchiverGuid = GetGuidFromUri(item.Value.PlaybackSourceAfterTime.Location);
                            if (item.Value.AnchorTime >= currentFrameTime) {
                                if (!m_currentArchiver.HasValue || m_currentArchiver != newArchiverGuid) {
                                    Logger.TraceInformation("\tAnchor time exceeded, switching of archiver to {0}, at time: {1}", newArchiverGuid, item.Value.NextSequenceTime.ToString("HH:mm:ss.ffff"));
                                    Seek(item.Value.NextSequenceTime, newArchiverGuid);
                                    return true;
                                }
                            }
                        }
                        break;
                    case PlayerState.RewindPlaying:
                        for (var item = m_playbackSequenceListCache.ArchiverSwitchInfos.Last; item != null; item = item.Previous) {
                            var newArchiverGuid = GetGuidFromUri(item.Value.PlaybackSourceBeforeTime.Location);
                            
                            if (item.Value.AnchorTime < currentFrameTime) {
                                if (!m_currentArchiver.HasValue || m_currentArchiver != newArchiverGuid) {
                                    Logger.TraceInformation("\tAnchor time exceeded, switching of archiver to {0}, at time: {1}", newArchiverGuid, item.Value.PreviousSequenceTime.ToString("HH:mm:ss.ffff"));
                                    Seek(item.Value.PreviousSequenceTime, newArchiverGuid);
                                    return true;
                                }
                            }
                        }
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Teardown order matters. Pending logon actions are resolved first (see the existing
        /// comment). Under m_lockDispose the renderer is unhooked and disposed, then the player's
        /// events are detached and the out-of-process service or wrapper is released. The sequence
        /// cache is disposed last, outside the lock.
        /// </summary>
        private void CleanCurrentObjects() {
            if (m_toExecuteAfterLogon != null) {
                if (m_pendingSetTimeLineRanges) {
                    // Force the invoke now, to signify to the service that the sequence list is not valid and is not going to come.
                    // Then, when the cleaning occurs, it will not be able to access the service proxy and destroy this omnicast service.
                    InvokePlaybackSequenceListRetreived();
                }

                m_toExecuteAfterLogon.Clear();
            }

            m_archiversGuid = null;

            lock (m_lockDispose) {
                PlaybackSequenceListRetrieved -= OnSequenceListRetreivedAfterResetTimeLine;

                if (m_renderer != null) {
                    m_renderer.RenderingFailure -= OnRenderingFailure;
                    m_renderer.FrameRendered -= OnFrameRendered;
                    m_renderer.RendererInitialized -= OnRendererInitialized;
                    m_renderer.Dispose();
                    m_renderer = null;
                }

                // Zero sizes mean no frame dimensions are known until the next player reports
                // them.
                m_frameSize = new Size(0, 0);
                m_viewableSize = new Size(0, 0);

                // m_player is cleared together with the wrapper inside this branch, under the same
                // lock that the other player calls use for their null checks.
                if (m_outOfProcessPlayerWrapper != null) {
                    DetachEvents();
                    m_outOfProcessPlayerWrapper.RenderingCoordinator.RenderNextFrameNeededWithTime -= OnRenderNextFrameNeeded;
                    m_outOfProcessPlayerWrapper.RenderingCoordinator.Dispose();

                    // Destroy the service through its proxy when one is available, otherwise dispose the wrapper directly
                    if (m_outOfProcessPlayerWrapper.ServiceDomainProxy != null) {
                        try {
                            m_outOfProcessPlayerWrapper.ServiceDomainProxy.DestroyService(m_outOfProcessPlayerWrapper.ServiceName);
                        } catch (Exception e) {
                            Logger.TraceWarning(e, "An error occured while trying to destroy the service with the service id: {0}", m_outOfProcessPlayerWrapper.ServiceName);
                        }
                    } else {
                        m_outOfProcessPlayerWrapper.Dispose();

                        // The player is disposed directly only when the factory creates players
                        // in-process, and in that mode it is cast to the concrete OmnicastPlayer.
                        if (!ExternalOmnicastControlsFactory.CreateOutOfProcess && m_player != null) {
                            ((OmnicastPlayer)m_player).Dispose();
                        }
                    }

                    m_outOfProcessPlayerWrapper = null;
                    m_player = null;
                }
            }

            if (m_playbackSequenceListCache != null) {
                m_playbackSequenceListCache.Dispose();
            }
        }

        /// <summary>
        /// Mirrors AttachEvents, including the renderless condition. The configuration must be the
        /// same as it was at attach time, or the frame handlers would stay subscribed.
        /// </summary>
        private unsafe void DetachEvents() {
            if (m_player != null) {
                if (!m_mediaPlayerConfiguration.OutOfProcess && m_mediaPlayerConfiguration.IsRenderlessOutput) {
                    m_player.YuvVideoFrameReceived -= OnYuvVideoFrameReceived;
                    m_player.RgbVideoFrameReceived -= OnRgbVideoFrameReceived;
                    m_player.ReinitWithRgbRenderlessOutputNeeded -= OnReinitWithRgbRenderlessOutputNeeded;
                }

                m_player.PlaybackStarted -= OnPlaybackRenderingStarted;
                m_player.VideoDimensionsChanged -= OnVideoDimensionReceived;
                m_player.AsyncSequenceOpened -= OnAsynchSequenceOpened;
                m_player.FrameRateReceived -= OnFrameRateReceived;
                m_player.BitRateReceived -= OnBitRateReceived;
                m_player.VideoPlaybackStateChanged -= OnVideoPlayerStateChanged;
                m_player.NetworkChannelClosed -= OnNetworkChannelClosed;
                m_player.LiveVideoStarted -= OnLiveVideoStarted;
                m_player.LiveVideoStopped -= OnLiveVideoStopped;
                m_player.CameraBlocked -= OnCameraBlocked;
                m_player.CameraUnblocked -= OnCameraUnblocked;
                m_player.ProxyLoggedOff -= OnProxyLoggedOff;
                m_player.ProxyLoggedOn -= OnProxyLoggedOn;
                m_player.ProxyLogonFailed -= OnProxyLogOnFailed;
                m_player.VirtualCameraNoOutputReceived -= OnVirtualCameraNoOutputReceived;
                m_player.SequenceQueryResultReceived -= OnSequenceQueryResultReceived;
            }
        }

        /// <summary>
        /// The early break assumes ArchiverSwitchInfos is sorted by ascending anchor time. Forward
        /// or paused, it walks back from the end and keeps the earliest anchor at or after the
        /// frame. Otherwise it walks from the start and keeps the latest anchor at or before the
        /// frame. With anchors 10:00, 10:10 and 10:20 and a frame at 10:05, forward picks 10:10 and
        /// rewind picks 10:00. If none qualifies the result is null, and normal-mode
        /// CheckArchiverSwitch then returns false.
        /// </summary>
        private void FindArchiverSwitch(DateTime frameTime) {
            if (m_internalState == InternalState.PlayForward || m_internalState == InternalState.Paused) {
                var item = m_playbackSequenceListCache.ArchiverSwitchInfos.Last;
                LinkedListNode<PlaybackSourceSwitch<Uri>> nearest = null;
                var shortestMatch = TimeSpan.MaxValue;

                for (; item != null; item = item.Previous) {
                    if (item.Value.AnchorTime < frameTime) {
                        break;
                    }

                    var diff = item.Value.AnchorTime - frameTime;
                    if (diff < shortestMatch) {
                        shortestMatch = diff;
                        nearest = item;
                    }
                }

                m_currentArchiverSwitch = nearest?.Value;
            } else {
                var item = m_playbackSequenceListCache.ArchiverSwitchInfos.First;
                LinkedListNode<PlaybackSourceSwitch<Uri>> nearest = null;
                var shortestMatch = TimeSpan.MaxValue;

                for (; item != null; item = item.Next) {
                    if (item.Value.AnchorTime > frameTime) {
                        break;
                    }

                    var diff = frameTime - item.Value.AnchorTime;
                    if (diff < shortestMatch) {
                        shortestMatch = diff;
                        nearest = item;
                    }
                }

                m_currentArchiverSwitch = nearest?.Value;
            }

            if(m_currentArchiverSwitch != null) {
                Logger.TraceInformation("New archiver switch: {0}", m_currentArchiverSwitch);
            }

        }

        /// <summary>
        /// Guid.Empty means any archiver. The first pass returns the first sequence that contains
        /// the time, with the start inclusive and the end exclusive. Otherwise the nearest sequence
        /// starting strictly later is chosen, so earlier sequences are never returned. With
        /// sequences 10:00–10:05 and 10:08–10:12, the time 10:06 yields the 10:08 sequence, and
        /// null is returned if no later sequence exists.
        /// </summary>
        private KeyValuePair<IDateTimeRange, PlaybackSource<Uri>>? GetClosestBoundaries(DateTime specifiedTime, Guid archiverGuid) {
            lock (m_boundariesLock) {
                /* First, we just want to know if the current time is contained inside
                 * one of the boundaries */
                foreach (var tempsTuple in m_playbackSequenceListCache.SequencesBySource) {
                    if (tempsTuple.Key.StartTime <= specifiedTime && tempsTuple.Key.EndTime > specifiedTime) {
                        // The chosen archiver is the one specified
                        if (archiverGuid == Guid.Empty || archiverGuid == GetGuidFromUri(tempsTuple.Value.Location)) {
                            return tempsTuple;
                        }
                    }
                }


                var smallestTimeSpan = TimeSpan.MaxValue;
                KeyValuePair<IDateTimeRange, PlaybackSource<Uri>>? chosenItem = null;

                /* If the time isn't inside any of the boundaries, we compare the distance
                * to find which is the closest */
                foreach (var temp in m_playbackSequenceListCache.SequencesBySource) {
                    var diff = temp.Key.StartTime - specifiedTime;

                    /* We only want the lower bounds article, since we will always have a link
                    * of bounds higher near the end */
                    if (temp.Key.StartTime > specifiedTime && diff < smallestTimeSpan) {
                        // The chosen archiver is the one specified
                        if (archiverGuid == Guid.Empty || archiverGuid == GetGuidFromUri(temp.Value.Location)) {
                            smallestTimeSpan = diff;
                            chosenItem = temp;
                        }
                    }
                }

                return chosenItem;
            }
        }

        /// <summary>
        /// Asks the player to set up the named shared memory block of the given frame size. Only a
        /// successful result marks the engine ready to render; a false result or an exception is
        /// just logged and leaves readiness unchanged.
        /// </summary>
        private void InitializeRenderingMemory(string sharedMemoryName, int frameSizeInBytes) {
            if (m_player != null) {
                try {
                    var initialized = m_player.InitializeRenderingMemory(sharedMemoryName, frameSizeInBytes);
                    if (initialized) {
                        SetIsReadyToRender(true);
                    } else {
                        Logger.TraceWarning("The rendering memory could not be initialized in the sub-process, rendering will not occur.");
                    }
                } catch (Exception e) {
                    Logger.TraceWarning(e, "An error occurred while trying to initialize rendering memory in the sub-process.");
                }
            }
        }

        /// <summary>
        /// Does nothing if the engine is already playing forward, the forward flag is set and it is
        /// synchronized. Otherwise it sets the forward direction and state under the lock. For
        /// recorded playback it then drives the player; for live streams only the state changes.
        /// </summary>
        private void InternalPlay() {
            Logger.TraceInformation(string.Format("BEGIN>> InternalPlay() -- PlaySpeed: {0}", PlaySpeed));

            lock (m_lockDispose) {
                if (m_internalState == InternalState.PlayForward && IsForward && m_isSynchronized) {
                    Logger.TraceDebug("Aborted a ResumePlaying because it is not needed");
                    return;
                }
                
                IsForward = true;

                if (m_renderer != null) {
                    m_renderer.SetVideoSize(m_viewSize);
                }

                m_resumePlayingOnSeek = false;
                m_internalState = InternalState.PlayForward;

                // If we're in playback we can pause
                if (!IsPlayingLiveStream && m_player != null) {

                    Logger.TraceInformation("\tWe're in playback, play called");

                    try {
                        // Both branches pause first, so the new mode always starts from a paused
                        // player.
                        if (PlaySpeed > 4) // Let's use fast-forward key frame 100 msec per frame
                        {
                            Logger.TraceWarning(string.Format("InternalPlay() - SpeedValue > 4x. Should call FastForwardKeyFrame at {0}x. GUID={1}", PlaySpeed, m_omnicastConnectionInfos.CameraGuid));

                            m_player.Pause();

                            // The speed becomes a key-frame interval in hundreds of milliseconds,
                            // so 8x gives 800.
                            m_player.FastForwardKeyFrame((int)PlaySpeed * 100);

                        } else if (PlaySpeed <= 4) {
                            Logger.TraceInformation(string.Format("InternalPlay() - SpeedValue <= 4x. Calling Play(). Speed: {0}x. GUID={1}", PlaySpeed, m_omnicastConnectionInfos.CameraGuid));

                            m_player.Pause();

                            m_player.Play();
                        }
                    } catch (Exception e) {
                        Logger.TraceWarning(e, "An error occurred while trying to execute InternalPlay.");

                        // On failure the engine falls back to live and returns before
                        // FindArchiverSwitch runs.
                        ReInitializePlayerInLive();
                        return;
                    }
                }
            }

            // Runs outside the lock, now that the state is PlayForward, so the nearest anchor at
            // or after the last rendered frame becomes the current switch.
            FindArchiverSwitch(LastRenderedFrameTime);

            Logger.TraceInformation("END>> InternalPlay()");
        }
    }
}
