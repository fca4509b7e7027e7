/*
 * Decides whether each PTZ command may run on a camera and tracks per-camera PTZ lock state and
 * deadlines, with ProxyBuffer holding lock states, lock holders and camera settings and sending
 * the routables. ValidatePtzCommandWithMultiUserInfo checks camera and user existence, the service
 * account, privileges and the chain of locking users. It then either sets or clears an explicit
 * lock, or goes through ExecuteCommandManagement, which takes an implicit lock and sets the
 * camera's zoom, stop, idle and implicit-lock deadlines. A one-second, self-restarting timer turns
 * expired deadlines into events and lock releases, and drops implicit locks on cameras that have
 * had no command for too long. The deadline lists and last-command map are read and changed only
 * under m_ptzManagementSynch, so a command check and a timer tick never interleave.
 */
namespace Lantedor.VideoSurveillance.PtzManagement
{
    using Lantedor;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Diagnostics.Timing;
    using Lantedor.Platform.Common;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Routables.Actions;
    using Lantedor.Synergis.Routables.Actions.AuditTrail.ActivityTrailInfo;
    using Lantedor.Synergis.Routables.Events;
    using Lantedor.VideoSurveillance.Common;
    using Lantedor.VideoSurveillance.Common.Utilities;
    using Lantedor.VideoSurveillance.Interfaces.Ptz;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Timers;

    public class PtzManagementAgent : IPtzManagementAgent, IDisposable
    {
        private const int PtzCommandCount = 78;
        private readonly ITimer m_timer;
        /// <summary>
        /// Implicit-lock duration in ticks, from the constructor argument or the configuration
        /// default; a value of zero or less makes StartResetImplicitLockTimer and the tick's
        /// watchdog use the camera's idle delay instead.
        /// </summary>
        private readonly long PtzImplicitLockTimeout;
        /// <summary>
        /// Command types whose enum field carries PtzActivityAttribute, filled once by the static
        /// constructor; QualifiesAsPtzActivity tests membership to decide whether a command raises
        /// a PtzActivatedEvent.
        /// </summary>
        private static readonly HashSet<PtzCommandType> ActivityCommand;
        /// <summary>
        /// Thirty seconds in ticks, added as a grace period on top of the implicit-lock timeout
        /// before the tick's watchdog drops an implicit lock for lack of commands.
        /// </summary>
        private static readonly long PtzLockTimeout;
        /// <summary>
        /// Invoked by RaiseEvent with each event after it has been sent through ProxyBuffer, so
        /// local listeners see the same events that were routed.
        /// </summary>
        public EventHandler<PtzEventArgs> EventSent;
        private bool m_disposed;
        private ILogger m_logger;

        /// <summary>
        /// Receives the preset, pattern or preset-tour command built by RaisePtzIdleAction when a
        /// camera's idle deadline passes; the agent raises it but does not run the command itself.
        /// </summary>
        public EventHandler<EventArgs<IPtzCommand>> PtzActionOnIdle;

        static PtzManagementAgent()
        {
            ActivityCommand = new HashSet<PtzCommandType>();
            PtzLockTimeout = new TimeSpan(0, 0, 30).Ticks;
            // GetFields on an enum type returns its public static members (one per enum value), so
            // each value marked with PtzActivityAttribute is read with GetValue(null) and added to
            // the set.
            foreach (FieldInfo info in typeof(PtzCommandType).GetFields())
            {
                if (info.GetCustomAttributes(typeof(PtzActivityAttribute), false).Length != 0)
                {
                    ActivityCommand.Add((PtzCommandType) info.GetValue(null));
                }
            }
        }

        /// <summary>
        /// Wraps the datastore proxy and its update callback in a PtzDataProxy and hands it to the
        /// main constructor, so both constructors end with the same ProxyBuffer setup and timer
        /// start.
        /// </summary>
        public PtzManagementAgent(IDatastoreProxy proxy, Action callbackDirectoryProxyUpdated, ILogger rootLogger, TimeSpan? implicitLockTimeout = null)
            : this(new PtzDataProxy(proxy, callbackDirectoryProxyUpdated), rootLogger, implicitLockTimeout)
        {
        }

        /// <summary>
        /// Each list maps a deadline in UTC ticks to the cameras due at it; HandleExpiredTimers
        /// expects keys in ascending order and removes expired entries from the front. A key of
        /// long.MaxValue parks a camera: it never expires, yet ContainsValue still reports it.
        /// </summary>
        private readonly MultiKeySortedList<long, Guid> m_idleTimers = new MultiKeySortedList<long, Guid>();
        private readonly MultiKeySortedList<long, Guid> m_ptzStopTimers = new MultiKeySortedList<long, Guid>();
        private readonly MultiKeySortedList<long, Guid> m_implicitLocks = new MultiKeySortedList<long, Guid>();
        private readonly MultiKeySortedList<long, Guid> m_lockTimers = new MultiKeySortedList<long, Guid>();
        /// <summary>
        /// Camera id to UTC ticks of its last accepted command, written by ExecuteCommandManagement
        /// and removed by UnlockCamera; the tick scans it to drop implicit locks whose deadlines
        /// were parked or otherwise never fired.
        /// </summary>
        private readonly Dictionary<Guid, long> m_lastCommands = new Dictionary<Guid, long>();
        /// <summary>
        /// Guards every deadline list, m_lastCommands and the ProxyBuffer calls made while
        /// validating commands or running a tick; GetLockState takes it again, which works because
        /// Monitor locks are reentrant on the same thread.
        /// </summary>
        private readonly object m_ptzManagementSynch = new object();

        /// <summary>
        /// Each *Copy property returns a snapshot taken under the lock, so callers can inspect the
        /// deadlines without racing the timer thread or a command being validated.
        /// </summary>
        public MultiKeySortedList<long, Guid> IdleTimersCopy
        {
            get
            {
                lock (m_ptzManagementSynch)
                {
                    return m_idleTimers.Copy();
                }
            }
        }

        public MultiKeySortedList<long, Guid> PtzStopTimersCopy
        {
            get
            {
                lock (m_ptzManagementSynch)
                {
                    return m_ptzStopTimers.Copy();
                }
            }
        }

        public MultiKeySortedList<long, Guid> ImplicitLockTimersCopy
        {
            get
            {
                lock (m_ptzManagementSynch)
                {
                    return m_implicitLocks.Copy();
                }
            }
        }

        public MultiKeySortedList<long, Guid> LockTimersCopy
        {
            get
            {
                lock (m_ptzManagementSynch)
                {
                    return m_lockTimers.Copy();
                }
            }
        }

        /// <summary>
        /// Buffer over the PTZ data source that every lock, user, camera and routable call goes
        /// through; it is set to null by Dispose, so it must not be used after disposal.
        /// </summary>
        public ProxyBuffer ProxyBuffer { get; private set; }

        /// <summary>
        /// Zoom deadlines: ZoomIn parks the camera at long.MaxValue and ZoomOut sets now plus the
        /// idle delay, after which the tick raises ZoomByUserStoppedEvent.
        /// </summary>
        private readonly MultiKeySortedList<long, Guid> m_zoomTimers = new MultiKeySortedList<long, Guid>();

        public MultiKeySortedList<long, Guid> ZoomTimersCopy
        {
            get
            {
                lock (m_ptzManagementSynch)
                {
                    return m_zoomTimers.Copy();
                }
            }
        }

        public PtzManagementAgent(IPtzDataProxy ptzSource, ILogger rootLogger, TimeSpan? implicitLockTimeout = null)
        {
            // The instance logger takes the root logger's name, or an empty name when no root
            // logger is given.
            m_logger = GlobalLogManager.CreateInstanceLogger(this, (rootLogger?.Name) ?? string.Empty);
            ProxyBuffer = new ProxyBuffer(ptzSource, m_logger);
            // With no argument the configured ImplicitLockTimeoutSeconds is used; for example, 15
            // seconds becomes 150,000,000 ticks.
            PtzImplicitLockTimeout = implicitLockTimeout?.Ticks ?? new TimeSpan(0, 0, PtzConfigurationSection.Default.ImplicitLockTimeoutSeconds).Ticks;
            
            m_timer = TimeProvider.Current.GetNewTimer();
            m_timer.Elapsed += OnTimerTick;
            // AutoReset is false, so the timer fires once per Start; OnTimerTick restarts it in
            // its finally block, which keeps ticks from overlapping and spaces them about one
            // second after the previous tick ends.
            m_timer.AutoReset = false;
            m_timer.Interval = 1000;
            m_timer.Start();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose pattern: managed resources are released only when called from Dispose,
        /// and m_disposed makes repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    if (m_timer != null)
                    {
                        // Unhooking before disposing keeps a tick that is already queued from
                        // running the handler against a disposed ProxyBuffer.
                        m_timer.Elapsed -= OnTimerTick;
                        m_timer.Dispose();
                    }
                    m_logger.Dispose();
                    if (ProxyBuffer != null)
                    {
                        ProxyBuffer.Dispose();
                        ProxyBuffer = null;
                    }
                }
                m_disposed = true;
            }
        }

        ~PtzManagementAgent()
        {
            Dispose(false);
        }

        /// <summary>
        /// Runs every second on the timer thread: fires expired zoom, implicit-lock, stop, idle and
        /// explicit-lock deadlines in that order, then runs the last-command watchdog, then flushes
        /// buffered ProxyBuffer updates, all under one lock.
        /// </summary>
        private void OnTimerTick(object sender, ElapsedEventArgs args)
        {
            try
            {
                // A tick that arrives after disposal does no work; the finally block still runs.
                if (m_disposed)
                {
                    return;
                }
                // Ticks come from TimeProvider.Current, the same clock used when deadlines are
                // set, so the comparisons stay consistent when that clock is replaced.
                var dateTime = TimeProvider.Current.UtcNow;
                long currentTicks = dateTime.Ticks;
                lock (m_ptzManagementSynch)
                {
                    HandleExpiredTimers(currentTicks, m_zoomTimers, (cameraId) =>
                    {
                        // The lock holder's user, name and application are read at expiry time, so
                        // the stopped event names whoever holds the camera now.
                        Guid userId = ProxyBuffer.GetUserLockingCamera(cameraId);
                        string userName = ProxyBuffer.GetUserName(userId);
                        Guid userAppId = ProxyBuffer.GetUserAppLockingCamera(cameraId);
                        
                        RaisePtzZoomStopped(cameraId, userId, userName, userAppId);
                    });
                    HandleExpiredTimers(currentTicks, m_implicitLocks, (cameraId) =>
                    {
                        // An implicit-lock deadline does not release a camera that has since been
                        // explicitly locked; otherwise the lock is cleared and the stored time-up
                        // is reset to DateTime.MinValue, which GetLockState treats as having no
                        // deadline.
                        if (GetLockState(cameraId) != PtzLockState.ExplicitLock)
                        {
                            UnlockCamera(cameraId);
                            ProxyBuffer.SetCameraTimeUp(cameraId, DateTime.MinValue);
                        }
                    });
                    HandleExpiredTimers(currentTicks, m_ptzStopTimers, (cameraId) =>
                    {
                        // Stop and idle deadlines share the same due time (now plus the idle
                        // delay) when set by a command, so both usually fire on the same tick.
                        RaisePtzStopped(cameraId);
                    });
                    HandleExpiredTimers(currentTicks, m_idleTimers, (cameraId) =>
                    {
                        RaisePtzIdleAction(cameraId);
                    });
                    HandleExpiredTimers(currentTicks, m_lockTimers, (cameraId) =>
                    {
                        // GetLockState is read before the check so an explicit lock that has
                        // already been cleared or replaced by an implicit one is left alone.
                        var oldLockState = GetLockState(cameraId);
                        if (oldLockState == PtzLockState.ExplicitLock)
                        {
                            m_logger.Info?.Trace($"Lock Timer Up. CameraId = {cameraId}, UserId = {ProxyBuffer.GetUserLockingCamera(cameraId)}, UserAppId = {ProxyBuffer.GetUserAppLockingCamera(cameraId)}, OldLockState = {oldLockState}, NewLockState = {PtzLockState.NoLock}");
                            UnlockCamera(cameraId);
                        }
                    });

                    // Cameras are collected first and unlocked after the loop because UnlockCamera
                    // removes entries from m_lastCommands, and changing a Dictionary while
                    // enumerating it throws.
                    var cameraIdsToUnlock = new List<Guid>();
                    foreach (var lastCommand in m_lastCommands)
                    {
                        long currentTicksSinceLastCommand = currentTicks - lastCommand.Value;
                        // The watchdog limit is 30 seconds plus the implicit-lock timeout, or plus
                        // the camera's idle delay when that timeout is zero or less. Example:
                        // timeout 15 s gives 45 s, so a camera whose last command was 50 s ago has
                        // its implicit lock dropped.
                        long lockTimeout = PtzImplicitLockTimeout > 0 ? PtzImplicitLockTimeout : ProxyBuffer.GetCameraIdleDelay(lastCommand.Key).Ticks;
                        if (currentTicksSinceLastCommand > PtzLockTimeout + lockTimeout)
                        {
                            // ProxyBuffer.GetLockState is called directly here, without the
                            // reconciliation done by the agent's own GetLockState.
                            PtzLockState lockState = ProxyBuffer.GetLockState(lastCommand.Key);
                            if (lockState != PtzLockState.ExplicitLock)
                            {
                                m_logger.TraceWarning("No PTZ activity for too long. Dropping implicit lock. CameraId = {0}, UserId = {1}, UserAppId = {2}, OldLockState = {3}, NewLockState = {4}", lastCommand.Key, ProxyBuffer.GetUserLockingCamera(lastCommand.Key), ProxyBuffer.GetUserAppLockingCamera(lastCommand.Key), lockState, PtzLockState.NoLock);
                                
                                // Any zoom, stop or idle deadline still pending, including parked
                                // ones at long.MaxValue, has its event raised now and is removed,
                                // so listeners always get the closing event before the lock goes.
                                if (m_zoomTimers.ContainsValue(lastCommand.Key))
                                {
                                    Guid userId = ProxyBuffer.GetUserLockingCamera(lastCommand.Key);
                                    string userName = ProxyBuffer.GetUserName(userId);
                                    Guid userAppId = ProxyBuffer.GetUserAppLockingCamera(lastCommand.Key);
                                    
                                    RaisePtzZoomStopped(lastCommand.Key, userId, userName, userAppId);
                                    m_zoomTimers.RemoveValue(lastCommand.Key);
                                }
                                if (m_ptzStopTimers.ContainsValue(lastCommand.Key))
                                {
                                    RaisePtzStopped(lastCommand.Key);
                                    m_ptzStopTimers.RemoveValue(lastCommand.Key);
                                }
                                if (m_idleTimers.ContainsValue(lastCommand.Key))
                                {
                                    RaisePtzIdleAction(lastCommand.Key);
                                    m_idleTimers.RemoveValue(lastCommand.Key);
                                }
                                // The implicit-lock entry is removed without raising anything; the
                                // matching lock release happens in the loop below.
                                m_implicitLocks.RemoveValue(lastCommand.Key);
                                cameraIdsToUnlock.Add(lastCommand.Key);
                                
                                ProxyBuffer.SetCameraTimeUp(lastCommand.Key, DateTime.MinValue);
                            }
                        }
                    }
                    foreach (Guid cameraId in cameraIdsToUnlock)
                    {
                        UnlockCamera(cameraId);
                    }
                    ProxyBuffer.ReleaseProxyUpdates();
                }
            }
            catch (Exception ex)
            {
                // Logging is wrapped in its own try so a failing logger cannot stop the finally
                // block from restarting the timer.
                try
                {
                    m_logger.TraceWarning(ex, "Exception in OnTimerTick");
                }
                catch
                {
                }
            }
            finally
            {
                // Restarting here, even after an exception, is what keeps the one-shot timer
                // ticking.
                m_timer.Start();
            }
        }

        private static void HandleExpiredTimers(long currentTicks, MultiKeySortedList<long, (Guid, bool)> timers, Action<(Guid, bool)> f)
        {
            int count = 0;
            foreach (var keyValuePair in timers)
            {
                long key = keyValuePair.Key;
                if (key > currentTicks)
                {
                    break;
                }
                foreach (var tuple in keyValuePair.Value)
                {
                    Guid item = tuple.Item1;
                    bool item2 = tuple.Item2;
                    f((item, item2));
                }
                count++;
            }

            while (count > 0)
            {
                timers.RemoveAt(0);
                count--;
            }
        }

        /// <summary>
        /// Walks the list from the smallest key, calls f for every camera whose deadline is at or
        /// before currentTicks, and stops at the first later key. Entries are removed only after
        /// the walk so the list is not changed while it is being enumerated. Example: keys 100,
        /// 200, 300 with currentTicks 250 call f for the cameras at 100 and 200, then remove the
        /// first two keys.
        /// </summary>
        private static void HandleExpiredTimers(long currentTicks, MultiKeySortedList<long, Guid> timers, Action<Guid> f)
        {
            int count = 0;
            foreach (var keyValuePair in timers)
            {
                long key = keyValuePair.Key;
                if (key > currentTicks)
                {
                    break;
                }
                foreach (var item in keyValuePair.Value)
                {
                    f(item);
                }
                count++;
            }

            while (count > 0)
            {
                // Expired keys form a prefix of the sorted list, so removing index 0 count times
                // removes exactly the keys that were handled.
                timers.RemoveAt(0);
                count--;
            }
        }

        /// <summary>
        /// Clears the idle, stop, explicit-lock and zoom deadlines, the last-command map and
        /// ProxyBuffer's own state, without raising any events.
        /// </summary>
        public void FlushAll()
        {
            lock (m_ptzManagementSynch)
            {
                m_idleTimers.Clear();
                m_ptzStopTimers.Clear();
                m_lockTimers.Clear();
                m_zoomTimers.Clear();
                m_lastCommands.Clear();
                ProxyBuffer.FlushAll();
            }
        }

        /// <summary>
        /// Same as ValidatePtzCommandWithMultiUserInfo.
        /// </summary>
        public PtzManagementCommandStatus ValidatePtzCommand(IPtzCommand ptzCommand)
        {
            return ValidatePtzCommandWithMultiUserInfo(ptzCommand);
        }

        /// <summary>
        /// Returns Success when the command may run and has been recorded, or a status saying why
        /// it may not. Checks run in a fixed order: camera exists, service account, user exists,
        /// clear-by-own-holder, privilege, explicit-lock change, lock chain against the current
        /// holder, and then ExecuteCommandManagement. Any exception is logged and reported as
        /// UserIsNull.
        /// </summary>
        public PtzManagementCommandStatus ValidatePtzCommandWithMultiUserInfo(IPtzCommand ptzCommand)
        {
            Guard.ArgumentNotNull(ptzCommand, nameof(ptzCommand));
            Guard.ArgumentNotNullOrEmpty(ptzCommand.UserLockingMultiLevelInfo, "ptzCommand.UserLockingMultiLevelInfo");
            Guard.NotEmptyGuid(ptzCommand.CameraId, "ptzCommand.CameraId");

            try
            {
                lock (m_ptzManagementSynch)
                {
                    bool skipPTZLockingForServiceAccount = false;
                    
                    // A missing camera is reported as ProxyOfflineAndEntityNotInCache while the
                    // proxy is offline, because the cache may simply be incomplete, and as
                    // CameraNotFound otherwise.
                    if (!ProxyBuffer.CameraExists(ptzCommand.CameraId))
                    {
                        if (!ProxyBuffer.IsProxyOnline())
                        {
                            m_logger?.Debug?.Trace($"Returning: {PtzManagementCommandStatus.ProxyOfflineAndEntityNotInCache} for command type: {ptzCommand.CommandType}, user: {ptzCommand.UserId} camera {ptzCommand.CameraId} ");
                            return PtzManagementCommandStatus.ProxyOfflineAndEntityNotInCache;
                        }
                        m_logger?.Debug?.Trace($"Returning: {PtzManagementCommandStatus.CameraNotFound} for command type: {ptzCommand.CommandType}, user: {ptzCommand.UserId} camera {ptzCommand.CameraId} ");
                        return PtzManagementCommandStatus.CameraNotFound;
                    }

                    // The chain used for every later decision comes from VerifyLockUserList, which
                    // can replace the command's list with one built from command.UserId.
                    List<ILockingUserInfo> userLockingMultiLevelInfo = VerifyLockUserList(ptzCommand);
                    // The service account is only refused when another user holds an explicit
                    // lock; in every other case its command runs, but
                    // skipPTZLockingForServiceAccount makes ExecuteCommandManagement leave the
                    // lock state and most deadlines alone.
                    if (IsSystemUser(userLockingMultiLevelInfo))
                    {
                        if (IsCameraLockedByAnotherUser(ptzCommand.CameraId, userLockingMultiLevelInfo) && GetLockState(ptzCommand.CameraId) == PtzLockState.ExplicitLock)
                        {
                            m_logger?.Debug?.Trace($"Returning: {PtzManagementCommandStatus.NonOverridableExplicitLock} for command type: {ptzCommand.CommandType}, user: {ptzCommand.UserId} camera {ptzCommand.CameraId} ");
                            return PtzManagementCommandStatus.NonOverridableExplicitLock;
                        }
                        m_logger?.Debug?.Trace($"IsSystemUser: true, command type: {ptzCommand.CommandType}, user: {ptzCommand.UserId} camera {ptzCommand.CameraId} ");
                        skipPTZLockingForServiceAccount = true;
                    }

                    // Only the first entry of the chain must exist locally; the other entries are
                    // not checked here.
                    if (!ProxyBuffer.UserExists(userLockingMultiLevelInfo.First().UserId))
                    {
                        if (!ProxyBuffer.IsProxyOnline())
                        {
                            m_logger?.Debug?.Trace($"Returning: {PtzManagementCommandStatus.ProxyOfflineAndEntityNotInCache} for command type: {ptzCommand.CommandType}, user: {ptzCommand.UserId} camera {ptzCommand.CameraId} ");
                            return PtzManagementCommandStatus.ProxyOfflineAndEntityNotInCache;
                        }
                        m_logger?.Debug?.Trace($"Returning: {PtzManagementCommandStatus.UserNotFound} for command type: {ptzCommand.CommandType}, user: {ptzCommand.UserId} camera {ptzCommand.CameraId} ");
                        return PtzManagementCommandStatus.UserNotFound;
                    }

                    // The holder of an explicit lock can clear it even without the privilege
                    // checked next. The lock state is set to NoLock directly, and Success is
                    // returned before ReleaseProxyUpdates is called.
                    if (CheckIfCommandIsOverrideLockAndUserIsTheOneExplicitlyLockingCamera(userLockingMultiLevelInfo, ptzCommand.CameraId, ptzCommand.CommandType))
                    {
                        ProxyBuffer.UpdateCameraLockState(ptzCommand.CameraId, PtzLockState.NoLock, null, Guid.Empty);
                        m_logger?.Debug?.Trace($"Returning: IsOverrideLockAndUserIsTheOneExplicitlyLockingCamera, success for command type: {ptzCommand.CommandType}, user: {ptzCommand.UserId} camera {ptzCommand.CameraId} ");
                        return PtzManagementCommandStatus.Success;
                    }

                    // Only the first user in the chain is checked for the privilege.
                    if (!CheckIfUserHasPrivilegeForCommand(userLockingMultiLevelInfo.First().UserId, ptzCommand.CameraId, ptzCommand.CommandType))
                    {
                        m_logger?.Debug?.Trace($"Returning: {PtzManagementCommandStatus.UserDoesNotHavePrivilege} for command type: {ptzCommand.CommandType}, user: {ptzCommand.UserId} camera {ptzCommand.CameraId} ");
                        return PtzManagementCommandStatus.UserDoesNotHavePrivilege;
                    }

                    // SetExplicitLock and ClearExplicitLock never reach the activation or
                    // implicit-lock steps below; ModifyExplicitLockState decides and applies them.
                    if (CheckCommandIsSetOrClearExplicitLock(ptzCommand.CommandType))
                    {
                        return ModifyExplicitLockState(ptzCommand.CameraId, userLockingMultiLevelInfo, ptzCommand.CommandType, ptzCommand.UserAppId);
                    }

                    if (IsCameraLockedByAnotherUser(ptzCommand.CameraId, userLockingMultiLevelInfo))
                    {
                        // The holder's chain is compared with the requester's chain level by level
                        // to decide whether the lock can be overridden.
                        List<ILockingUserInfo> cameraLockingUserMultilevelInfo = ProxyBuffer.GetCameraLockingUserInfo(ptzCommand.CameraId);

                        if (cameraLockingUserMultilevelInfo.IsNullOrEmpty() || userLockingMultiLevelInfo.IsNullOrEmpty())
                        {
                            m_logger?.Debug?.Trace($"Returning: {PtzManagementCommandStatus.UserIsNull} for command type: {ptzCommand.CommandType}, user: {ptzCommand.UserId} camera {ptzCommand.CameraId} ");
                            return PtzManagementCommandStatus.UserIsNull;
                        }

                        // Entries flagged SkipPtzEvaluation are removed from both chains, except
                        // the last one, before pairing.
                        cameraLockingUserMultilevelInfo = ApplyUserSkipPtzEvaluation(cameraLockingUserMultilevelInfo);
                        userLockingMultiLevelInfo = ApplyUserSkipPtzEvaluation(userLockingMultiLevelInfo);
                        
                        var cameraLockState = GetLockState(ptzCommand.CameraId);
                        
                        // Zip pairs entries by position and stops at the shorter chain, so extra
                        // entries in the longer chain are never compared directly.
                        List<(ILockingUserInfo UserInfo, ILockingUserInfo CameraInfo)> lockingUserInfoPairs = userLockingMultiLevelInfo
                            .Zip(cameraLockingUserMultilevelInfo, (UserInfo, CameraInfo) => (UserInfo, CameraInfo))
                            .ToList();

                        // True when the requester's chain is shorter than the holder's after
                        // filtering; this only matters when the last pair names the same user.
                        bool userHasMorePriority = userLockingMultiLevelInfo.Count < cameraLockingUserMultilevelInfo.Count;
                        // True when any entry in either chain has an empty RemoteSystemId; that
                        // case turns off the same-user override below.
                        bool userInfoContainsRemoteSystemInformation = userLockingMultiLevelInfo.Any(x => x.RemoteSystemId == string.Empty) || cameraLockingUserMultilevelInfo.Any(x => x.RemoteSystemId == string.Empty);                        
                        
                        // Pairs naming the same user are skipped until the first differing pair or
                        // the last pair, and only that pair decides. Example: requester [(U1,
                        // level 2)] against holder [(U2, level 5)]: the only pair is last and 2 <
                        // 5, so the requester can override unless the lock is explicit.
                        foreach ((int index, ILockingUserInfo userInfo, ILockingUserInfo cameraInfo) in lockingUserInfoPairs.Select((t, index) => (index, t.Item1, t.Item2)))
                        {
                            bool isLast = index == lockingUserInfoPairs.Count - 1;

                            bool isSameUserIfLastLockedByHigherRemoteUser =
                                userInfo.UserId == cameraInfo.UserId && isLast;
                                
                            if (userInfo.UserId == cameraInfo.UserId && !isLast)
                            {
                                continue;
                            }
                            
                            // A lower UserLevel value wins. The second branch covers a requester
                            // that is the same user at the last pair with a shorter chain, such as
                            // [R] against [R, X] when no RemoteSystemId is empty.
                            if (userInfo.UserLevel < cameraInfo.UserLevel ||
                                (isSameUserIfLastLockedByHigherRemoteUser && userHasMorePriority && !userInfoContainsRemoteSystemInformation))
                            {
                                // Even a winning requester cannot take over an explicit lock; the
                                // refusal is written to the activity trail when PTZ auditing is
                                // on.
                                if (cameraLockState == PtzLockState.ExplicitLock)
                                {
                                    if (ProxyBuffer.IsEnabledAuditLog(KnownActivityTypes.PtzCommands))
                                    {
                                        LogPTZFailedLockedCommandInActivityTrail(ptzCommand, cameraInfo.UserId);
                                    }
                                    m_logger?.Debug?.Trace($"Returning: {PtzManagementCommandStatus.NonOverridableExplicitLock} for command type: {ptzCommand.CommandType}, user: {ptzCommand.UserId} camera {ptzCommand.CameraId} ");
                                    return PtzManagementCommandStatus.NonOverridableExplicitLock;
                                }

                                if (!skipPTZLockingForServiceAccount && QualifiesAsPtzActivity(ptzCommand.CommandType))
                                {
                                    RaisePtzActivated(ptzCommand.CameraId, userLockingMultiLevelInfo, ptzCommand.UserAppId);
                                }
                                // Leaving the loop lets the command go on to
                                // ExecuteCommandManagement, which then records the requester as
                                // the new holder.
                                break;
                            }

                            if (ProxyBuffer.IsEnabledAuditLog(KnownActivityTypes.PtzCommands))
                            {
                                LogPTZFailedLockedCommandInActivityTrail(ptzCommand, cameraInfo.UserId);
                            }

                            // A losing requester gets NonOverridableExplicitLock under an explicit
                            // lock and OverridableExplicitLock under any other lock state.
                            var failedStatus = cameraLockState == PtzLockState.ExplicitLock ? PtzManagementCommandStatus.NonOverridableExplicitLock : PtzManagementCommandStatus.OverridableExplicitLock;
                            m_logger?.Debug?.Trace($"Returning: {failedStatus} for command type: {ptzCommand.CommandType}, user: {ptzCommand.UserId} camera {ptzCommand.CameraId} ");
                            return failedStatus;
                        }
                    }
                    // Reached when the camera is unlocked, held by the requester's own chain, or
                    // won in the loop above.
                    var status = ExecuteCommandManagement(ptzCommand, skipPTZLockingForServiceAccount);
                    // Send bundle if there are any updates before releasing the proxy
                    ProxyBuffer.ReleaseProxyUpdates();
                    
                    return status;
                }
            }
            catch (Exception ex)
            {
                m_logger.TraceError(ex, "ValidatePtzCommand problem");
                return PtzManagementCommandStatus.UserIsNull;
            }
        }

        /// <summary>
        /// Keeps entries whose SkipPtzEvaluation is false plus any entry equal to the list's last
        /// one. Example: [A(skip), B, C(skip)] becomes [B, C].
        /// </summary>
        private List<ILockingUserInfo> ApplyUserSkipPtzEvaluation(List<ILockingUserInfo> lockUserInfos)
        {
            lockUserInfos = lockUserInfos.Where(info => !info.SkipPtzEvaluation || info.Equals(lockUserInfos.Last())).ToList();
            return lockUserInfos;
        }

        private bool IsCameraLockedByAnotherUser(Guid cameraId, List<ILockingUserInfo> lockingUserMultilevelInfo)
        {
            return ProxyBuffer.IsCameraLockedByAnotherUser(cameraId, lockingUserMultilevelInfo);
        }

        private static bool CheckCommandIsSetOrClearExplicitLock(PtzCommandType command)
        {
            return command == PtzCommandType.SetExplicitLock || command == PtzCommandType.ClearExplicitLock;
        }

        /// <summary>
        /// Returns a list of locking user info. If verification returns True, command contains user locking information that can be used
        /// by the management agent. If False, we build a single-item list of LockingUserInfo thanks to command.UserId.
        /// </summary>
        /// <param name="command">The command from wich to verify command.UserLockingMultiLevelInfo.</param>
        /// <returns>A list of locking user info.</returns>
        private List<ILockingUserInfo> VerifyLockUserList(IPtzCommand command)
        {
            //The verification checks if command.UserLockingMultiLevelInfo is null, empty or contains a default remote object. 
            //If that is the case, we use command.UserId to build the list.
            if (command.UserLockingMultiLevelInfo.IsNullOrEmpty() ||
                (command.UserLockingMultiLevelInfo.Count == 1 && command.UserLockingMultiLevelInfo.Exists((x) => x.RemoteSystemId == string.Empty)))
            {
                byte userLevel = ProxyBuffer.GetUserPriority(command.UserId);
                return new List<ILockingUserInfo>(new LockingUserInfo 
                {
                    UserId = command.UserId, 
                    UserLevel = userLevel
                }.ObjectToList());
            }
            return command.UserLockingMultiLevelInfo;
        }

        /// <summary>
        /// True when any entry in the chain has the UserId Guids.Service, not only the first one.
        /// </summary>
        private static bool IsSystemUser(List<ILockingUserInfo> userId)
        {
            foreach (var user in userId)
            {
                if (user.UserId.Equals(Guids.Service))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Decides whether a set or clear of an explicit lock may proceed. It returns Success when
        /// the camera is unlocked, already held by the same chain, or held by a first user who no
        /// longer exists, and UserNotFound when the requester's first user is gone. Otherwise it
        /// compares the chains with the same pairing rules as the validation loop.
        /// </summary>
        private PtzManagementCommandStatus CheckCameraIsLockedByHigherUser(Guid cameraId, List<ILockingUserInfo> userLockingMultiLevelInfo)
        {
            var cameraLockState = GetLockState(cameraId);

            if (cameraLockState == PtzLockState.NoLock)
            {
                return PtzManagementCommandStatus.Success;
            }

            List<ILockingUserInfo> cameraLockingUserMultilevelInfo = ProxyBuffer.GetCameraLockingUserInfo(cameraId);

            if (cameraLockingUserMultilevelInfo.IsNullOrEmpty())
            {
                m_logger?.Warning?.Trace($"Problem finding user locking the camera.  Camera: {cameraId} User: {userLockingMultiLevelInfo.First().UserId}");
                return PtzManagementCommandStatus.UserIsNull;
            }
            
            // SequenceEqual compares the chains element by element with each entry's Equals, so
            // order and length must match.
            if (Enumerable.SequenceEqual(userLockingMultiLevelInfo, cameraLockingUserMultilevelInfo))
            {
                return PtzManagementCommandStatus.Success;
            }
            if (!ProxyBuffer.UserExists(cameraLockingUserMultilevelInfo.First().UserId))
            {
                return PtzManagementCommandStatus.Success;
            }
            if (!ProxyBuffer.UserExists(userLockingMultiLevelInfo.First().UserId))
            {
                return PtzManagementCommandStatus.UserNotFound;
            }
            
            cameraLockingUserMultilevelInfo = ApplyUserSkipPtzEvaluation(cameraLockingUserMultilevelInfo);
            userLockingMultiLevelInfo = ApplyUserSkipPtzEvaluation(userLockingMultiLevelInfo);
            
            List<(ILockingUserInfo UserInfo, ILockingUserInfo CameraInfo)> lockingUserInfoPairs  = userLockingMultiLevelInfo
                .Zip(cameraLockingUserMultilevelInfo, (userInfo, cameraInfo) => ( userInfo, cameraInfo ))
                .ToList();

            bool userHasMoreRightsThanCamera = userLockingMultiLevelInfo.Count < cameraLockingUserMultilevelInfo.Count;

            bool userOrCamInfoContainsRemoteSystemInformation = userLockingMultiLevelInfo.Any(x => x.RemoteSystemId == string.Empty) || cameraLockingUserMultilevelInfo.Any(x => x.RemoteSystemId == string.Empty);
            
            foreach ((int index, ILockingUserInfo userInfo, ILockingUserInfo cameraInfo) in lockingUserInfoPairs.Select((t, index) => (index, t.Item1, t.Item2)))
            {
                bool isLast = index == lockingUserInfoPairs.Count - 1;
                
                if (userInfo.UserId == cameraInfo.UserId && !isLast)
                {
                    continue;
                }
                
                // The first deciding pair returns: Success when the requester outranks the holder,
                // or else OverridableExplicitLock for LimitedExplicitLock and
                // OverridableLockObjectsTracking and NonOverridableExplicitLock for ExplicitLock.
                // Unlike validation, a higher requester may override an explicit lock here.
                switch (cameraLockState)
                { 
                    case PtzLockState.LimitedExplicitLock:
                    case PtzLockState.OverridableLockObjectsTracking:
                        if (userInfo.UserLevel < cameraInfo.UserLevel || userInfo.UserId == cameraInfo.UserId && isLast && userHasMoreRightsThanCamera && !userOrCamInfoContainsRemoteSystemInformation) 
                        {
                            return PtzManagementCommandStatus.Success; //can override 
                        }
                        return PtzManagementCommandStatus.OverridableExplicitLock;
                    case PtzLockState.ExplicitLock:
                        if (userInfo.UserLevel < cameraInfo.UserLevel || userInfo.UserId == cameraInfo.UserId && isLast && userHasMoreRightsThanCamera && !userOrCamInfoContainsRemoteSystemInformation)
                        {
                            return PtzManagementCommandStatus.Success; //can override 
                        }
                        return PtzManagementCommandStatus.NonOverridableExplicitLock;
                }
            }

            // Reached only when the lock state matches none of the switch cases, and reported as
            // UserIsNull.
            m_logger.TraceInformation("In CheckCameraIsLockedByHigherUser: This should never happen.");
            return PtzManagementCommandStatus.UserIsNull;
        }

        private bool CheckIfUserHasPrivilegeForCommand(Guid userId, Guid cameraId, PtzCommandType command)
        {
            // ClearExplicitLock always needs OverrideLockPtz; other commands use the privilege
            // returned by GetAssociatedPrivilege, and a null privilege means no privilege check.
            var associatedPrivilege = command == PtzCommandType.ClearExplicitLock
                ? Privilege.OverrideLockPtz
                : command.GetAssociatedPrivilege();

            return associatedPrivilege is null || ProxyBuffer.IsPrivilegeGranted(associatedPrivilege.Value, userId, cameraId);
        }

        private bool CheckIfCommandIsOverrideLockAndUserIsTheOneExplicitlyLockingCamera(List<ILockingUserInfo> userMultiLevelLockingInfos, Guid cameraId, PtzCommandType command)
        {
            if (command != PtzCommandType.ClearExplicitLock)
            {
                return false;
            }
            List<ILockingUserInfo> lockingUserMultiLevelInfo = ProxyBuffer.GetCameraLockingUserInfo(cameraId);
            // A camera with no recorded holder never matches, so this shortcut only applies when
            // the requester's chain equals the holder's chain exactly.
            return !lockingUserMultiLevelInfo.IsNullOrEmpty() && Enumerable.SequenceEqual(userMultiLevelLockingInfos, lockingUserMultiLevelInfo);
        }

        /// <summary>
        /// Records an accepted command: it takes or refreshes the lock, raises activation and zoom
        /// events, writes audit entries and sets deadlines. For the service account only the idle
        /// deadline and the last-command time are updated.
        /// </summary>
        private PtzManagementCommandStatus ExecuteCommandManagement(IPtzCommand ptzCommand, bool skipPTZLockingForServiceAccount)
        {
            var oldCameraLockState = GetLockState(ptzCommand.CameraId);
            // An existing explicit lock is kept; anything else becomes the implicit
            // OverridableLockObjectsTracking lock owned by this command's chain.
            var newCameraLockState = oldCameraLockState == PtzLockState.ExplicitLock ? PtzLockState.ExplicitLock : PtzLockState.OverridableLockObjectsTracking;
            m_logger.Info?.Trace($"ExecuteCommandManagement. CameraId = {ptzCommand.CameraId}, OldLockState = {oldCameraLockState}, NewLockState = {newCameraLockState}, Skip PTZ Locking for Service = {skipPTZLockingForServiceAccount}");
            
            if (!skipPTZLockingForServiceAccount)
            {
                this.ProxyBuffer.UpdateCameraLockState(ptzCommand.CameraId, newCameraLockState, ptzCommand.UserLockingMultiLevelInfo, ptzCommand.UserAppId);

                // A pending stop deadline means the camera is already in a burst of movement, so
                // PtzActivatedEvent is raised only for the first activity command of a burst and
                // not for every nudge.
                if (!m_ptzStopTimers.ContainsValue(ptzCommand.CameraId) && QualifiesAsPtzActivity(ptzCommand.CommandType))
                {
                    RaisePtzActivated(ptzCommand.CameraId, ptzCommand.UserLockingMultiLevelInfo, ptzCommand.UserAppId);
                }

                // The implicit-lock deadline is set before the stop deadline and after the lock
                // state update, so the GetLockState call inside it sees the state just written.
                StartResetImplicitLockTimer(ptzCommand.CameraId, ptzCommand.CommandType);
                StartResetPtzStopTimer(ptzCommand.CameraId, ptzCommand.CommandType);
                if (this.ProxyBuffer.IsEnabledAuditLog(KnownActivityTypes.PtzCommands))
                {
                    CheckCommandForActivityLog(ptzCommand);
                }

                if (ptzCommand.CommandType == PtzCommandType.ZoomIn || ptzCommand.CommandType == PtzCommandType.ZoomOut)
                {
                    // IsZoomDelayOn is still true after a ZoomIn (parked at long.MaxValue) and
                    // until a ZoomOut deadline expires. Example: the first ZoomIn raises
                    // ZoomByUserEvent, a second ZoomIn or a ZoomOut during the delay raises
                    // nothing, and a ZoomOut with idle delay 10 s leads to ZoomByUserStoppedEvent
                    // about 10 s later.
                    if (!IsZoomDelayOn(ptzCommand.CameraId))
                    {
                        if (ptzCommand.CommandType == PtzCommandType.ZoomIn)
                        {
                            RaisePtzZoomEvent(ptzCommand.CameraId, ptzCommand.UserLockingMultiLevelInfo, ptzCommand.UserAppId);
                        }

                        LogAuditTrail(ptzCommand);
                    }

                    StartResetZoomTimer(ptzCommand.CameraId, ptzCommand.CommandType);
                }
            }

            this.StartResetIdleTimer(ptzCommand.CameraId, ptzCommand.CommandType);
            // The timestamp feeds the watchdog in OnTimerTick and is written even for the service
            // account.
            m_lastCommands[ptzCommand.CameraId] = TimeProvider.Current.UtcNow.Ticks;
            return PtzManagementCommandStatus.Success;
        }

        /// <summary>
        /// Check for each command if the activity log should be generated.
        /// </summary>
        private void CheckCommandForActivityLog(IPtzCommand ptzCommand)
        {
            // At most one entry is added, and only for the command types listed below; for other
            // types nothing is sent.
            InsertActivityTrailsAction ptzCommandAuditTrailInfo = new InsertActivityTrailsAction();
            // The application's machine name, type and version are looked up once and copied into
            // the entry.
            ProxyBufferApplicationInfo applicationInfo = ProxyBuffer.GetApplicationInfo(ptzCommand.UserAppId);

            switch (ptzCommand.CommandType)
            {
                case PtzCommandType.ImmediateMove:
                case PtzCommandType.BackAndForth:
                case PtzCommandType.GoToFocusCenterClearMotion:
                case PtzCommandType.GoToFocusInfinity:
                case PtzCommandType.MoveAbsolutePosition:
                    // Move and focus-target commands carry Parameter1 as the only description
                    // parameter.
                    ActivityTrailInfo activityTrailInfo = new ActivityTrailInfo
                    {
                        InitiatorEntityName = ProxyBuffer.GetUserName(ptzCommand.UserId),
                        InitiatorEntityId = ptzCommand.UserId,
                        InitiatorEntityType = Lantedor.Synergis.Common.Enumerations.EntityType.User,
                        InitiatorEntityVersion = string.Empty,
                        Activity = KnownActivityTypes.PtzCommands,
                        Description = ProxyBuffer.GetDescriptionHelper(new List<DescriptionParameter>()
                        {
                            new DescriptionParameter(true, ptzCommand.Parameter1)
                        }, GetRelatedResourceTemplateId(ptzCommand.CommandType)),
                        ImpactedEntityName = ProxyBuffer.GetCameraName(ptzCommand.CameraId),
                        ImpactedEntityId = ptzCommand.CameraId,
                        ImpactedEntityType = Lantedor.Synergis.Common.Enumerations.EntityType.Camera,
                        ImpactedEntityVersion = string.Empty,
                        Machine = applicationInfo.MachineName,
                        ApplicationType = applicationInfo.Type,
                        ApplicationVersion = applicationInfo.Version
                    };
                    ptzCommandAuditTrailInfo.InsertList.Add(activityTrailInfo);
                    break;

                case PtzCommandType.ManualFocus:
                case PtzCommandType.ClosestFocus:
                case PtzCommandType.MoveHomePosition:
                    // These commands have no description parameters. MoveHomePosition gets 0 from
                    // GetRelatedResourceTemplateId because it has no case there.
                    ActivityTrailInfo activityTrailInfo2 = new ActivityTrailInfo
                    {
                        InitiatorEntityName = ProxyBuffer.GetUserName(ptzCommand.UserId),
                        InitiatorEntityId = ptzCommand.UserId,
                        InitiatorEntityType = Lantedor.Synergis.Common.Enumerations.EntityType.User,
                        InitiatorEntityVersion = string.Empty,
                        Activity = KnownActivityTypes.PtzCommands,
                        Description = ProxyBuffer.GetDescriptionHelper(new List<DescriptionParameter>(), GetRelatedResourceTemplateId(ptzCommand.CommandType)),
                        ImpactedEntityName = ProxyBuffer.GetCameraName(ptzCommand.CameraId),
                        ImpactedEntityId = ptzCommand.CameraId,
                        ImpactedEntityType = Lantedor.Synergis.Common.Enumerations.EntityType.Camera,
                        ImpactedEntityVersion = string.Empty,
                        Machine = applicationInfo.MachineName,
                        ApplicationType = applicationInfo.Type,
                        ApplicationVersion = applicationInfo.Version
                    };
                    ptzCommandAuditTrailInfo.InsertList.Add(activityTrailInfo2);

                    break;

                case PtzCommandType.SetPosition:
                    // SetPosition is the only command logged with two parameters, Parameter1 and
                    // Parameter2.
                    ActivityTrailInfo activityTrailInfo3 = new ActivityTrailInfo
                    {
                        InitiatorEntityName = ProxyBuffer.GetUserName(ptzCommand.UserId),
                        InitiatorEntityId = ptzCommand.UserId,
                        InitiatorEntityType = Lantedor.Synergis.Common.Enumerations.EntityType.User,
                        InitiatorEntityVersion = string.Empty,
                        Activity = KnownActivityTypes.PtzCommands,
                        Description = ProxyBuffer.GetDescriptionHelper(new List<DescriptionParameter>()
                        {
                            new DescriptionParameter(true, ptzCommand.Parameter1),
                            new DescriptionParameter(true, ptzCommand.Parameter2)
                        }, GetRelatedResourceTemplateId(ptzCommand.CommandType)),
                        ImpactedEntityName = ProxyBuffer.GetCameraName(ptzCommand.CameraId),
                        ImpactedEntityId = ptzCommand.CameraId,
                        ImpactedEntityType = Lantedor.Synergis.Common.Enumerations.EntityType.Camera,
                        ImpactedEntityVersion = string.Empty,
                        Machine = applicationInfo.MachineName,
                        ApplicationType = applicationInfo.Type,
                        ApplicationVersion = applicationInfo.Version
                    };
                    ptzCommandAuditTrailInfo.InsertList.Add(activityTrailInfo3);
                    break;
            }

            if (ptzCommandAuditTrailInfo.InsertList.Count != 0)
            {
                ProxyBuffer.SendRoutable(ptzCommandAuditTrailInfo);
            }
        }

        /// <summary>
        /// Writes one activity-trail entry for a command refused because of a lock, with the name
        /// of the user holding the camera as the description parameter.
        /// </summary>
        private void LogPTZFailedLockedCommandInActivityTrail(IPtzCommand ptzCommand, Guid lockedByUser)
        {
            InsertActivityTrailsAction ptzCommandAuditTrailInfo = new InsertActivityTrailsAction();
            ProxyBufferApplicationInfo applicationInfo = ProxyBuffer.GetApplicationInfo(ptzCommand.UserAppId);

            ActivityTrailInfo activityTrailInfo = new ActivityTrailInfo
            {
                InitiatorEntityName = ProxyBuffer.GetUserName(ptzCommand.UserId),
                InitiatorEntityId = ptzCommand.UserId,
                InitiatorEntityType = Lantedor.Synergis.Common.Enumerations.EntityType.User,
                InitiatorEntityVersion = string.Empty,
                Activity = KnownActivityTypes.PtzCommands,
                Description = ProxyBuffer.GetDescriptionHelper(new List<DescriptionParameter>()
                    {
                        new DescriptionParameter(true, ProxyBuffer.GetUserName(lockedByUser))
                    }, 6787),
                ImpactedEntityName = ProxyBuffer.GetCameraName(ptzCommand.CameraId),
                ImpactedEntityId = ptzCommand.CameraId,
                ImpactedEntityType = Lantedor.Synergis.Common.Enumerations.EntityType.Camera,
                ImpactedEntityVersion = string.Empty,
                Machine = applicationInfo.MachineName,
                ApplicationType = applicationInfo.Type,
                ApplicationVersion = applicationInfo.Version
            };
            ptzCommandAuditTrailInfo.InsertList.Add(activityTrailInfo);

            if (ptzCommandAuditTrailInfo.InsertList.Count != 0)
            {
                ProxyBuffer.SendRoutable(ptzCommandAuditTrailInfo);
            }
        }

        /// <summary>
        /// Returns the template id for the activity description, or 0 for any command type without
        /// a case, including MoveAbsolutePosition and MoveHomePosition, which
        /// CheckCommandForActivityLog does log.
        /// </summary>
        private int GetRelatedResourceTemplateId(PtzCommandType ptzCommandType)
        {
            int result = 0;
            switch (ptzCommandType)
            {
                case PtzCommandType.BackAndForth:
                    result = 7292;
                    break;

                case PtzCommandType.ImmediateMove:
                    result = 7291;
                    break;

                case PtzCommandType.GoToFocusCenterClearMotion:
                    result = 7293;
                    break;

                case PtzCommandType.GoToFocusInfinity:
                    result = 7294;
                    break;

                case PtzCommandType.ClosestFocus:
                    result = 3324;
                    break;

                case PtzCommandType.ManualFocus:
                    result = 3325;
                    break;

                case PtzCommandType.SetPosition:
                    result = 7295;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns the camera's lock state, and first reconciles lock state stored in ProxyBuffer
        /// that has no local deadline: a lapsed lock is cleared and reported as NoLock, otherwise
        /// the matching deadlines are registered so the timer will release it.
        /// </summary>
        private PtzLockState GetLockState(Guid cameraId)
        {
            PtzLockState result;
            lock (m_ptzManagementSynch)
            {
                PtzLockState lockState = this.ProxyBuffer.GetLockState(cameraId);
                DateTime utcNow = TimeProvider.Current.UtcNow;

                // A stored time-up of 0 ticks (DateTime.MinValue, as written on release) means no
                // deadline, so the lock is returned unchanged with no timer added.
                if (lockState == PtzLockState.OverridableLockObjectsTracking && !m_implicitLocks.ContainsValue(cameraId))
                {
                    long startTimeUpTicks = this.ProxyBuffer.GetCameraTimeUp(cameraId).Ticks;
                    if (startTimeUpTicks != 0L)
                    {
                        if (startTimeUpTicks < utcNow.Ticks)
                        {
                            // A time-up already in the past means the implicit lock lapsed while
                            // nothing was tracking it, so it is cleared at once.
                            this.ProxyBuffer.UpdateCameraLockState(cameraId, PtzLockState.NoLock, null, Guid.Empty);
                            result = PtzLockState.NoLock;
                            return result;
                        }
                        // The idle and stop deadlines are added at the same time-up only when
                        // missing, so deadlines already set by a command are not duplicated.
                        m_implicitLocks.Add(startTimeUpTicks, cameraId);
                        if (!m_idleTimers.ContainsValue(cameraId))
                        {
                            m_idleTimers.Add(startTimeUpTicks, cameraId);
                        }
                        if (!m_ptzStopTimers.ContainsValue(cameraId))
                        {
                            m_ptzStopTimers.Add(startTimeUpTicks, cameraId);
                        }
                    }
                }
                else if (lockState == PtzLockState.ExplicitLock && !m_lockTimers.ContainsValue(cameraId))
                {
                    DateTime ptzLockTimeUp = this.ProxyBuffer.GetCameraTimeUp(cameraId);
                    TimeSpan ptzLockTimeSpan = this.ProxyBuffer.GetCameraLockDelay(cameraId);
                    // An explicit lock is cleared here only when its time-up is more than one lock
                    // delay in the past. Example: delay 60 s and time-up 90 s ago clears it;
                    // time-up 30 s ago registers a deadline already in the past, which the next
                    // tick releases.
                    if (ptzLockTimeUp < utcNow - ptzLockTimeSpan)
                    {
                        this.ProxyBuffer.UpdateCameraLockState(cameraId, PtzLockState.NoLock, null, Guid.Empty);
                        m_lockTimers.RemoveValue(cameraId);
                        result = PtzLockState.NoLock;
                        return result;
                    }
                    m_lockTimers.Add(ptzLockTimeUp.Ticks, cameraId);
                }
                result = lockState;
            }
            return result;
        }

        private bool IsPtzLockDelayOn(Guid cameraId)
        {
            return m_lockTimers.ContainsValue(cameraId);
        }

        private bool IsZoomDelayOn(Guid cameraId)
        {
            return m_zoomTimers.ContainsValue(cameraId);
        }

        private void LogAuditTrail(IPtzCommand command)
        {
            m_logger.Info?.Trace($"Logging audit trail: CameraId = {command.CameraId}, UserId = {command.UserId}, PtzCommandType = {command.CommandType}");
        }

        /// <summary>
        /// Membership test against the attribute-marked set filled in the static constructor.
        /// </summary>
        private static bool QualifiesAsPtzActivity(PtzCommandType commandType)
        {
            return ActivityCommand.Contains(commandType);
        }

        /// <summary>
        /// Raises PtzLockedEvent for both setting and clearing, after
        /// CheckCameraIsLockedByHigherUser has allowed it. Setting stores the chain and a time-up
        /// of now plus the camera's lock delay, and schedules that deadline; clearing sets NoLock
        /// and drops the deadline.
        /// </summary>
        private PtzManagementCommandStatus ModifyExplicitLockState(Guid cameraId, List<ILockingUserInfo> userLockingMultiLevelInfo, PtzCommandType command, Guid applicationId)
        {
            PtzManagementCommandStatus result = this.CheckCameraIsLockedByHigherUser(cameraId, userLockingMultiLevelInfo);

            if (result != PtzManagementCommandStatus.Success)
            {
                return result;
            }

            RaisePtzLocked(cameraId, userLockingMultiLevelInfo, applicationId);

            switch (command) 
            {
                case PtzCommandType.SetExplicitLock:
                    m_logger.Info?.Trace($"Locking Camera. CameraId = {cameraId}, UserId = {userLockingMultiLevelInfo.First().UserId} with a lock info list with {userLockingMultiLevelInfo.Count} elements");
                    ProxyBuffer.UpdateCameraLockState(cameraId, PtzLockState.ExplicitLock, userLockingMultiLevelInfo, applicationId);

                    TimeSpan cameraLockDelay = ProxyBuffer.GetCameraLockDelay(cameraId);
                    // Example: lock delay 5 minutes sets both the stored time-up and the lock
                    // deadline to now plus 5 minutes; the tick then unlocks the camera if it is
                    // still ExplicitLock.
                    DateTime newUpTime = TimeProvider.Current.UtcNow + cameraLockDelay;

                    ProxyBuffer.SetCameraTimeUp(cameraId, newUpTime);
                    m_lockTimers.ChangeKeyOfValue(newUpTime.Ticks, cameraId);
                    break;

                case PtzCommandType.ClearExplicitLock:
                    m_logger.Info?.Trace($"UnLocking Camera. CameraId = {cameraId}, UserId = {userLockingMultiLevelInfo.First().UserId}");
                    ProxyBuffer.UpdateCameraLockState(cameraId, PtzLockState.NoLock, null, Guid.Empty);
                    m_lockTimers.RemoveValue(cameraId);
                    break;
            }

            return PtzManagementCommandStatus.Success;
        }

        /// <summary>
        /// Every event is sent through ProxyBuffer first, then given to EventSent listeners, then
        /// logged.
        /// </summary>
        private void RaiseEvent(Event ev)
        {
            ProxyBuffer.SendRoutable(ev);
            EventSent?.Invoke(this, new PtzEventArgs(ev));
            m_logger.Info?.Trace($"RaiseEvent: {ev}");
        }

        private void RaisePtzActivated(Guid cameraId, List<ILockingUserInfo> multiLevelLockingUserInfos, Guid applicationId)
        {
            PtzActivatedEvent raisedEvent = new PtzActivatedEvent 
            { 
                SourceEntity = cameraId, 
                Timestamp = TimeProvider.Current.UtcNow, 
                UserId = multiLevelLockingUserInfos.First().UserId, 
                UserName = ProxyBuffer.GetUserName(multiLevelLockingUserInfos.First().UserId), 
                ApplicationId = applicationId
            };
            this.RaiseEvent(raisedEvent);
        }

        private void RaisePtzLocked(Guid cameraId, List<ILockingUserInfo> userInfos, Guid applicationId)
        {
            PtzLockedEvent raisedEvent = new PtzLockedEvent
            {
                SourceEntity = cameraId,
                UserId = userInfos.First().UserId,
                UserName = ProxyBuffer.GetUserName(userInfos.First().UserId),
                Timestamp = TimeProvider.Current.UtcNow,
                ApplicationId = applicationId
            };
            this.RaiseEvent(raisedEvent);
        }

        private void RaisePtzStopped(Guid cameraId)
        {
            this.RaiseEvent(new PtzStoppedEvent { SourceEntity = cameraId, Timestamp = TimeProvider.Current.UtcNow });
        }

        private void RaisePtzIdleAction(Guid cameraId)
        {
            // The idle action and its number come from the camera's configuration, and the
            // resulting command is addressed to the camera's encoder id, not to the camera.
            PtzIdleActionType idleAction = this.ProxyBuffer.GetCameraIdleAction(cameraId);
            int idleActionNumber = this.ProxyBuffer.GetCameraIdleActionNumber(cameraId);
            Guid encoderRando = ProxyBuffer.GetCameraEncoderId(cameraId);
            switch (idleAction)
            {
                case PtzIdleActionType.GetPreset:
                    PtzActionOnIdle.Raise(this, new EventArgs<IPtzCommand>(new GoToPresetAction { Recipient = encoderRando, PresetId = idleActionNumber }));
                    break;

                case PtzIdleActionType.RunPattern:
                    PtzActionOnIdle.Raise(this, new EventArgs<IPtzCommand>(new RunPatternAction { Recipient = encoderRando, PatternId = idleActionNumber }));
                    break;

                case PtzIdleActionType.RunPresetTour:
                    PtzActionOnIdle.Raise(this, new EventArgs<IPtzCommand>(new StartPresetTourAction { Recipient = encoderRando, PresetTourId = idleActionNumber }));
                    break;

                // No command is raised for None or any action type not listed.
                case PtzIdleActionType.None:
                default:
                    break;
            }
        }

        private void RaisePtzZoomEvent(Guid cameraId, List<ILockingUserInfo> multiLevelLockingUserInfos, Guid applicationId)
        {
            ZoomByUserEvent raisedEvent = new ZoomByUserEvent
            {
                SourceEntity = cameraId, 
                UserId = multiLevelLockingUserInfos.First().UserId, 
                UserName = ProxyBuffer.GetUserName(multiLevelLockingUserInfos.First().UserId),
                Timestamp = TimeProvider.Current.UtcNow, 
                ApplicationId = applicationId,

            };
            RaiseEvent(raisedEvent);
        }

        private void RaisePtzZoomStopped(Guid cameraId, Guid userId, string userName, Guid applicationId)
        {
            ZoomByUserStoppedEvent raisedEvent = new ZoomByUserStoppedEvent
            {
                SourceEntity = cameraId,
                UserId = userId,
                UserName = userName,
                Timestamp = TimeProvider.Current.UtcNow,
                ApplicationId = applicationId
            };
            RaiseEvent(raisedEvent);
        }

        /// <summary>
        /// Activity commands other than MoveRelativePosition, ZoomIn, ReleaseExplicitLock and
        /// GetExplicitLock set the idle deadline to now plus the camera's idle delay. Those four
        /// park it at long.MaxValue, so the idle action cannot fire until another command sets a
        /// real deadline or the watchdog drops the lock.
        /// </summary>
        private void StartResetIdleTimer(Guid cameraId, PtzCommandType ptzCommand)
        {
            long deadlineTicks = long.MaxValue;
            if (ptzCommand != PtzCommandType.MoveRelativePosition && ptzCommand != PtzCommandType.ZoomIn && ptzCommand != PtzCommandType.ReleaseExplicitLock && ptzCommand != PtzCommandType.GetExplicitLock)
            {
                long cameraIdleDelayTicks = this.ProxyBuffer.GetCameraIdleDelay(cameraId).Ticks;
                deadlineTicks = TimeProvider.Current.UtcNow.Ticks + cameraIdleDelayTicks;
            }
            m_idleTimers.ChangeKeyOfValue(deadlineTicks, cameraId);
        }

        /// <summary>
        /// Uses the same rule and delay as the idle deadline, so a stop event follows the last
        /// movement by the camera's idle delay; the four excluded commands park the deadline at
        /// long.MaxValue.
        /// </summary>
        private void StartResetPtzStopTimer(Guid cameraId, PtzCommandType ptzCommand)
        {
            long deadlineTicks = long.MaxValue;
            if (ptzCommand != PtzCommandType.MoveRelativePosition && ptzCommand != PtzCommandType.ZoomIn && ptzCommand != PtzCommandType.ReleaseExplicitLock && ptzCommand != PtzCommandType.GetExplicitLock)
            {
                long cameraIdleDelayTicks = this.ProxyBuffer.GetCameraIdleDelay(cameraId).Ticks;
                deadlineTicks = TimeProvider.Current.UtcNow.Ticks + cameraIdleDelayTicks;
            }
            m_ptzStopTimers.ChangeKeyOfValue(deadlineTicks, cameraId);
        }

        /// <summary>
        /// Sets the implicit-lock deadline to now plus PtzImplicitLockTimeout, or plus the idle
        /// delay when that timeout is zero or less, and parks it for the same four commands.
        /// </summary>
        private void StartResetImplicitLockTimer(Guid cameraId, PtzCommandType ptzCommand)
        {
            long deadlineTicks = long.MaxValue;
            if (ptzCommand != PtzCommandType.MoveRelativePosition && ptzCommand != PtzCommandType.ZoomIn && ptzCommand != PtzCommandType.ReleaseExplicitLock && ptzCommand != PtzCommandType.GetExplicitLock)
            {
                long implicitLockTimeoutTicks = this.PtzImplicitLockTimeout;
                if (implicitLockTimeoutTicks <= 0)
                {
                    implicitLockTimeoutTicks = this.ProxyBuffer.GetCameraIdleDelay(cameraId).Ticks;
                }
                deadlineTicks = TimeProvider.Current.UtcNow.Ticks + implicitLockTimeoutTicks;
                // Under an explicit lock the stored time-up holds the explicit lock's end, so it
                // is not overwritten with the implicit deadline.
                if (GetLockState(cameraId) != PtzLockState.ExplicitLock)
                {
                    this.ProxyBuffer.SetCameraTimeUp(cameraId, new DateTime(deadlineTicks));
                }
            }
            m_implicitLocks.ChangeKeyOfValue(deadlineTicks, cameraId);
        }

        /// <summary>
        /// Only ZoomOut starts a countdown; every other zoom command, including ZoomIn, parks the
        /// zoom deadline at long.MaxValue and keeps the zoom delay active.
        /// </summary>
        private void StartResetZoomTimer(Guid cameraId, PtzCommandType ptzCommand)
        {
            long deadlineTicks = long.MaxValue;
            if (ptzCommand == PtzCommandType.ZoomOut)
            {
                long cameraIdleDelayTicks = this.ProxyBuffer.GetCameraIdleDelay(cameraId).Ticks;
                deadlineTicks = TimeProvider.Current.UtcNow.Ticks + cameraIdleDelayTicks;
            }
            m_zoomTimers.ChangeKeyOfValue(deadlineTicks, cameraId);
        }

        /// <summary>
        /// Releases the camera and stops the watchdog tracking it by removing its last-command
        /// entry; its deadline lists are not changed here.
        /// </summary>
        private void UnlockCamera(Guid cameraId)
        {
            if (m_lastCommands.ContainsKey(cameraId))
            {
                m_lastCommands.Remove(cameraId);
            }
            this.ProxyBuffer.UpdateCameraLockState(cameraId, PtzLockState.NoLock, null, Guid.Empty);
        }
    }
}
