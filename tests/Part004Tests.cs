/*
 * Checks a PTZ management agent against an in-memory directory holding one camera, one client
 * application and four users, with time driven by hand. The constructor installs a ManualClock as
 * TimeProvider.Current before building anything, and Dispose puts the previous clock back. Each
 * test issues commands through Send, which wraps ValidatePtzCommand and returns its status. Events
 * the agent raises through EventSent collect in m_events, and several tests assert on their exact
 * count and order. Later tests call RemotePtzDataProxy, PtzDataProxyBridge and CircularLinkedList
 * directly. WaitFor polls for state that changes off the test thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Timing;
using Lantedor.ServiceModel;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.DirectoryStandIn;
using Lantedor.Synergis.Routables;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Events;
using Lantedor.VideoSurveillance.Interfaces.Ptz;
using Lantedor.VideoSurveillance.PtzManagement;
using Xunit;

namespace Lantedor.Tests
{
    /// <summary>
    /// The PTZ management agent over the stand-in directory (through PtzDataProxy, as a role creates it), on a
    /// hand-driven clock: Supervisor (priority 10), Guard (100), Chief (5, may override locks), Visitor (no privilege).
    /// </summary>
    public class Part004Tests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this captures whatever clock was
        /// current before this test swapped in its own.
        /// </summary>
        private readonly TimeProvider m_previousClock = TimeProvider.Current;
        private readonly ManualClock m_clock = new ManualClock();
        private readonly StandInDirectory m_directory = new StandInDirectory();
        private readonly StandInCamera m_camera;
        private readonly StandInUser m_supervisor, m_guard, m_chief, m_visitor;
        private readonly StandInApplication m_application;
        private readonly PtzManagementAgent m_agent;
        /// <summary>
        /// Holds every event the agent sends, in order. Tests use Single and Empty on it, so one
        /// extra event fails them.
        /// </summary>
        private readonly List<Event> m_events = new List<Event>();

        public Part004Tests()
        {
            // This is a static setting, so the manual clock stays in force for anything reading
            // TimeProvider.Current until Dispose restores the saved one.
            TimeProvider.Current = m_clock;
            // The idle test expects a GoToPresetAction with PresetId 3, and that value comes from
            // PtzIdleActionNumber here.
            m_camera = m_directory.Add(new StandInCamera { Name = "Lobby", PtzIdleAction = PtzIdleActionType.GetPreset, PtzIdleActionNumber = 3 });
            // The link runs both ways, camera to encoder and encoder to camera. The idle preset is
            // addressed to this encoder, and the remote proxy test reads CameraId back through it.
            m_camera.VideoEncoderDevice = m_directory.Add(new StandInVideoEncoder { CameraId = m_camera.EntityGuid }).EntityGuid;
            // The audit trail test expects "desk-1" as the machine of every entry, and it gets
            // that from this application.
            m_application = m_directory.Add(new StandInApplication { AppType = ApplicationType.Client, ApplicationVersion = "5.1", MachineName = "desk-1" });
            m_supervisor = AddUser("Supervisor", 10);
            // The tests show that a lower level means a stronger user. Supervisor (10) blocks
            // Guard (100), and Chief (5) takes over from Supervisor.
            m_guard = AddUser("Guard", 100);
            m_chief = AddUser("Chief", 5);
            // Only Chief can override a lock. This is why Guard's ClearExplicitLock on
            // Supervisor's lock is refused, while Chief's is accepted.
            m_directory.Grant(Privilege.OverrideLockPtz, m_chief.EntityGuid, Guid.Empty);
            // Visitor gets no grants, so any command from Visitor is refused with
            // UserDoesNotHavePrivilege.
            m_visitor = m_directory.Add(new StandInUser { Name = "Visitor", SecurityLevel = 1 });
            m_agent = new PtzManagementAgent(m_directory, null, null);
            m_agent.EventSent += (sender, e) => m_events.Add(e.Event);
        }

        public void Dispose()
        {
            m_agent.Dispose();
            TimeProvider.Current = m_previousClock;
        }

        /// <summary>
        /// Gives the user PtzControl on the test camera only and LockPtz with an empty target. A
        /// command to any other camera therefore meets the camera lookup, not a privilege check
        /// that could pass.
        /// </summary>
        private StandInUser AddUser(string name, byte priority)
        {
            var user = m_directory.Add(new StandInUser { Name = name, SecurityLevel = priority });
            m_directory.Grant(Privilege.PtzControl, user.EntityGuid, m_camera.EntityGuid);
            m_directory.Grant(Privilege.LockPtz, user.EntityGuid, Guid.Empty);
            return user;
        }

        /// <summary>
        /// The camera defaults to the lobby camera. The locking chain always has a single entry
        /// naming the sender, so no command here carries federated levels.
        /// </summary>
        private PtzManagementCommandStatus Send(StandInUser user, PtzCommandType type, Guid? cameraId = null, int parameter1 = 0)
        {
            return m_agent.ValidatePtzCommand(new PtzCommandAction
            {
                CameraId = cameraId ?? m_camera.EntityGuid,
                UserId = user.EntityGuid,
                UserAppId = m_application.EntityGuid,
                CommandType = type,
                Parameter1 = parameter1,
                UserLockingMultiLevelInfo = new List<ILockingUserInfo> { new LockingUserInfo { UserId = user.EntityGuid } }
            });
        }

        /// <summary>
        /// Reads once, then up to 100 more times, 50 ms apart, so it gives up after about five
        /// seconds. It returns the last value even when done never held, so a caller that ignores
        /// the result gets no failure from the wait itself.
        /// </summary>
        private T WaitFor<T>(Func<T> read, Func<T, bool> done)
        {
            T value = read();
            for (int i = 0; i < 100 && !done(value); i++)
            {
                Thread.Sleep(50);
                value = read();
            }
            return value;
        }

        /// <summary>
        /// Two successful commands from the same user raise only one PtzActivatedEvent. A second
        /// command from the user already holding the implicit lock does not start a new activation.
        /// </summary>
        [Fact]
        public void MoveTakesImplicitLockThatOnlyAStrongerUserOverrides()
        {
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_supervisor, PtzCommandType.ImmediateMove));
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_supervisor, PtzCommandType.MoveAbsolutePosition));
            // Guard is weaker than the holder, so it gets the overridable status and is not let
            // through.
            Assert.Equal(PtzManagementCommandStatus.OverridableExplicitLock, Send(m_guard, PtzCommandType.ImmediateMove));
            Assert.Equal(PtzLockState.OverridableLockObjectsTracking, m_agent.ProxyBuffer.GetLockState(m_camera.EntityGuid));
            Assert.Single(m_events.OfType<PtzActivatedEvent>());

            // Chief's level 5 is below Supervisor's 10, so Chief takes the lock. A second
            // activation event then names Chief as the user.
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_chief, PtzCommandType.ImmediateMove));
            Assert.Equal(m_chief.EntityGuid, m_agent.ProxyBuffer.GetUserLockingCamera(m_camera.EntityGuid));
            Assert.Equal(m_chief.EntityGuid, m_events.OfType<PtzActivatedEvent>().Last().UserId);
        }

        [Fact]
        public void ExplicitLockRefusesWeakerUsersUntilItsHolderClearsIt()
        {
            // Setting the lock raises a PtzLockedEvent and nothing else, which is why Single
            // succeeds on the whole event list.
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_supervisor, PtzCommandType.SetExplicitLock));
            Assert.Equal(m_supervisor.EntityGuid, Assert.IsType<PtzLockedEvent>(m_events.Single()).UserId);
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_supervisor, PtzCommandType.ImmediateMove));
            Assert.Equal(PtzManagementCommandStatus.NonOverridableExplicitLock, Send(m_guard, PtzCommandType.ImmediateMove));
            Assert.Equal(PtzManagementCommandStatus.NonOverridableExplicitLock, Send(m_guard, PtzCommandType.SetExplicitLock));
            // Guard has LockPtz but not OverrideLockPtz. Clearing another user's lock is therefore
            // a privilege failure, not a lock failure.
            Assert.Equal(PtzManagementCommandStatus.UserDoesNotHavePrivilege, Send(m_guard, PtzCommandType.ClearExplicitLock));

            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_supervisor, PtzCommandType.ClearExplicitLock));
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_guard, PtzCommandType.ImmediateMove));
        }

        /// <summary>
        /// Chief clears the lock and then holds its own. Supervisor cannot replace it, because
        /// Supervisor is weaker than Chief.
        /// </summary>
        [Fact]
        public void StrongerUserWithOverridePrivilegeClearsAnotherUsersLock()
        {
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_supervisor, PtzCommandType.SetExplicitLock));
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_chief, PtzCommandType.ClearExplicitLock));
            Assert.Equal(PtzLockState.NoLock, m_agent.ProxyBuffer.GetLockState(m_camera.EntityGuid));
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_chief, PtzCommandType.SetExplicitLock));
            Assert.Equal(PtzManagementCommandStatus.NonOverridableExplicitLock, Send(m_supervisor, PtzCommandType.SetExplicitLock));
        }

        [Fact]
        public void UnknownOrUnprivilegedRequestsAreRefused()
        {
            // The refusals come in turn: a user without privilege, an unknown camera, and a
            // StandInUser that was never added to the directory.
            Assert.Equal(PtzManagementCommandStatus.UserDoesNotHavePrivilege, Send(m_visitor, PtzCommandType.ImmediateMove));
            Assert.Equal(PtzManagementCommandStatus.CameraNotFound, Send(m_supervisor, PtzCommandType.ImmediateMove, Guid.NewGuid()));
            Assert.Equal(PtzManagementCommandStatus.UserNotFound, Send(new StandInUser(), PtzCommandType.ImmediateMove));
            m_directory.LogOff();
            // Once the directory is logged off, an unknown camera cannot be looked up, so the
            // status changes to the offline and not-in-cache one.
            Assert.Equal(PtzManagementCommandStatus.ProxyOfflineAndEntityNotInCache, Send(m_supervisor, PtzCommandType.ImmediateMove, Guid.NewGuid()));
            // None of the refused requests raised an event.
            Assert.Empty(m_events);
        }

        [Fact]
        public void ExplicitLockExpiresAfterTheCameraLockDelay()
        {
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_supervisor, PtzCommandType.SetExplicitLock));
            // The camera sets no PtzLockDelay here. The lock still holds at 9 s and is gone by 11
            // s, so the delay in force ends somewhere in that window.
            m_clock.Advance(TimeSpan.FromSeconds(9));
            Assert.Equal(PtzManagementCommandStatus.NonOverridableExplicitLock, Send(m_guard, PtzCommandType.ZoomIn));
            m_clock.Advance(TimeSpan.FromSeconds(2));
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_guard, PtzCommandType.ZoomIn));
        }

        [Fact]
        public void IdleCameraStopsAndRunsItsIdleAction()
        {
            var idleCommands = new List<IPtzCommand>();
            // Collects the commands the agent hands out for the idle action on this camera.
            m_agent.PtzActionOnIdle += (sender, e) => idleCommands.Add(e.Value);
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_supervisor, PtzCommandType.ImmediateMove));
            // Each Advance ticks every timer once. The idle check therefore runs at 119 s and
            // again at 121 s, and only the second run finds the camera idle.
            m_clock.Advance(TimeSpan.FromSeconds(119));
            Assert.Empty(idleCommands);

            m_clock.Advance(TimeSpan.FromSeconds(2));
            var preset = Assert.IsType<GoToPresetAction>(idleCommands.Single());
            Assert.Equal(3, preset.PresetId);
            // The preset goes to the encoder, not to the camera entity, and it uses the encoder
            // linked in the constructor.
            Assert.Equal(m_camera.VideoEncoderDevice, preset.Recipient);
            Assert.Single(m_events.OfType<PtzStoppedEvent>());
            // Going idle also drops the implicit lock, so Guard, who was refused earlier, can now
            // move the camera.
            Assert.Equal(PtzLockState.NoLock, m_agent.ProxyBuffer.GetLockState(m_camera.EntityGuid));
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_guard, PtzCommandType.ImmediateMove));
        }

        [Fact]
        public void ZoomOutEndsTheZoomByUserAfterTheIdleDelay()
        {
            // ZoomIn starts a zoom-by-user session, and ZoomOut does not end it at once. It ends
            // only when the idle delay has passed.
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_supervisor, PtzCommandType.ZoomIn));
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_supervisor, PtzCommandType.ZoomOut));
            m_clock.Advance(TimeSpan.FromSeconds(121));
            Assert.Single(m_events.OfType<ZoomByUserEvent>());
            Assert.Equal(m_supervisor.Name, m_events.OfType<ZoomByUserStoppedEvent>().Single().UserName);
        }

        [Fact]
        public void AuditedCommandsAndRefusalsReachTheActivityTrail()
        {
            // PTZ command auditing is switched on before any command is sent.
            m_directory.Configuration.AuditedActivities.Add(KnownActivityTypes.PtzCommands);
            Send(m_supervisor, PtzCommandType.ImmediateMove, parameter1: 4);
            Send(m_guard, PtzCommandType.ImmediateMove);
            // This makes three sends, but only two trail entries are expected: the first move and
            // Guard's refusal. The zoom leaves no entry.
            Send(m_supervisor, PtzCommandType.ZoomIn);

            // Each insert action is expected to carry exactly one trail entry. Single throws
            // otherwise.
            var trail = m_directory.Sent.OfType<InsertActivityTrailsAction>().Select(a => a.InsertList.Single()).ToList();
            // The first description ends with the move's Parameter1 of 4. The refusal's
            // description ends with the lock holder's name, Supervisor, even though Guard
            // initiated it.
            Assert.Equal(new[] { "7291|4", "6787|Supervisor" }, trail.Select(t => t.Description));
            Assert.Equal(new[] { "Supervisor", "Guard" }, trail.Select(t => t.InitiatorEntityName));
            Assert.All(trail, t => Assert.Equal("desk-1", t.Machine));
        }

        [Fact]
        public void DirectoryChangesAndRemovalsReachTheProxyBuffer()
        {
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_supervisor, PtzCommandType.ImmediateMove));
            // A changed camera is read again from the directory, so the lock must have reached it first.
            WaitFor(() => m_camera.LockState, state => state == PtzLockState.OverridableLockObjectsTracking);
            m_camera.PtzIdleAction = PtzIdleActionType.RunPattern;
            m_directory.Change(m_camera.EntityGuid, ValidFlags.Entity);
            // A change flagged only as Entity leaves the buffered idle action as it was.
            Assert.Equal(PtzIdleActionType.GetPreset, m_agent.ProxyBuffer.GetCameraIdleAction(m_camera.EntityGuid));
            m_directory.Change(m_camera.EntityGuid, ValidFlags.PtzIdleAction);
            Assert.Equal(PtzIdleActionType.RunPattern, m_agent.ProxyBuffer.GetCameraIdleAction(m_camera.EntityGuid));

            Assert.Equal(PtzManagementCommandStatus.OverridableExplicitLock, Send(m_guard, PtzCommandType.ImmediateMove));
            // Lowering Guard's level alone does nothing. The buffer keeps the old level until a
            // PermissionValue change is reported.
            m_guard.SecurityLevel = 1;
            Assert.Equal(PtzManagementCommandStatus.OverridableExplicitLock, Send(m_guard, PtzCommandType.ImmediateMove));
            m_directory.Change(m_guard.EntityGuid, ValidFlags.PermissionValue);
            // After the change, Guard's level of 1 is stronger than Supervisor's 10, so Guard now
            // takes over.
            Assert.Equal(PtzManagementCommandStatus.Success, Send(m_guard, PtzCommandType.ImmediateMove));

            m_directory.Remove(m_camera.EntityGuid);
            Assert.Equal(PtzManagementCommandStatus.CameraNotFound, Send(m_guard, PtzCommandType.ImmediateMove));
        }

        [Fact]
        public void CircularListDropsItsOldestItemWhenFull()
        {
            // With a capacity of 2, adding the third item drops the first, which leaves 2 then 3.
            var list = new CircularLinkedList<int>(2) { 1, 2, 3 };
            Assert.Equal(new[] { 2, 3 }, list);
            // IndexOf counts from the oldest item still held, so 3 sits at position 1.
            Assert.Equal(1, list.IndexOf(i => i == 3));
            // Assert.Throws matches the exact type, so a capacity of zero must throw the base
            // Exception and not a subclass.
            Assert.Throws<Exception>(() => new CircularLinkedList<int>(0));
        }

        [Fact]
        public void DebugCommandsListTheBufferAndTheLockingUsers()
        {
            Send(m_supervisor, PtzCommandType.SetExplicitLock);
            // Finds the non-public instance method with this name that carries a
            // UserCommandAttribute in group "PtzManagement". It invokes it with no arguments and
            // takes the result as a string.
            string Run(string name) => (string)typeof(ProxyBuffer).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .Single(m => m.Name == name && m.GetCustomAttribute<UserCommandAttribute>()?.Group == "PtzManagement").Invoke(m_agent.ProxyBuffer, null);

            Assert.Contains(" -Name = Lobby" + Environment.NewLine + "  CameraId = " + m_camera.EntityGuid, Run("DisplayPtzProxyBuffer"));
            // The locking entry shows Supervisor's level of 10, taken from the user's
            // SecurityLevel.
            Assert.Contains($"-Camera {m_camera.EntityGuid}:" + Environment.NewLine + $" -User {m_supervisor.EntityGuid}: level 10 on system  (skip: False).", Run("DisplayPtzUserLocking"));
        }

        [Fact]
        public void RemoteProxyMapsDirectoryCamerasAndUsers()
        {
            // The lock delay is given in seconds on the directory camera and comes back as a
            // TimeSpan on the proxy camera.
            m_camera.PtzLockDelay = 30;
            m_camera.HierarchicalParents.Add(Guid.NewGuid());
            // This is a per-parent priority that the proxy exposes as PtzPrioritiesOverride. The
            // base PtzPriority is still the SecurityLevel.
            m_supervisor.PtzPriorities[m_camera.HierarchicalParents[0]] = 2;
            using (var remote = new RemotePtzDataProxy(m_directory, Guid.Empty))
            {
                var camera = remote.GetCamera(m_camera.EntityGuid);
                Assert.Equal(TimeSpan.FromSeconds(30), camera.LockDelay);
                Assert.Equal(m_camera.VideoEncoderDevice, camera.EncoderId);
                Assert.Equal(m_camera.HierarchicalParents, camera.HierarchicalParents);
                Assert.Equal(m_camera.EntityGuid, remote.GetVideoEncoderDevice(m_camera.VideoEncoderDevice).CameraId);
                var user = remote.GetUser(m_supervisor.EntityGuid);
                Assert.Equal(10, user.PtzPriority);
                Assert.Equal(2, user.PtzPrioritiesOverride[m_camera.HierarchicalParents[0]]);
                // Even an application ID that was never added comes back with the Client type.
                Assert.Equal(ApplicationType.Client, remote.GetApplicationInfo(Guid.NewGuid()).Type);
                // An unknown camera gives null, not an exception.
                Assert.Null(remote.GetCamera(Guid.NewGuid()));
            }
        }

        [Fact]
        public void RemoteProxyWritesOwnCamerasAndSendsLockActionsForOthers()
        {
            var role = Guid.NewGuid();
            m_directory.Configuration.SystemId = "local";
            // This camera's master role differs from the role the proxy is built with below. It
            // carries one federation user from another system at level 3.
            var federated = m_directory.Add(new StandInCamera { MasterRole = Guid.NewGuid() });
            federated.FederationUserMultilevelInfo.Add(new StandInFederationUser { UserId = Guid.NewGuid(), UserLevel = 3, RemoteSystemId = "remote" });
            // Giving the test camera the proxy's role makes it a camera the proxy writes directly.
            m_camera.MasterRole = role;
            using (var remote = new RemotePtzDataProxy(m_directory, role))
            {
                var own = remote.GetCamera(m_camera.EntityGuid);
                var other = remote.GetCamera(federated.EntityGuid);
                own.LockState = other.LockState = PtzLockState.ExplicitLock;
                own.LockingUserMultilevelInfo = new List<ILockingUserInfo> { new LockingUserInfo { UserId = m_guard.EntityGuid } };
                other.LockingUserId = m_guard.EntityGuid;
                // Both cameras go through one call. The tests below show how each is handled by
                // whether its master role matches.
                remote.UpdateCameras(new[] { own, other });
            }

            Assert.Equal(PtzLockState.ExplicitLock, m_camera.LockState);
            // The written lock holder is Guard, taken from the first entry of the multilevel list.
            Assert.Equal(m_guard.EntityGuid, m_camera.LockingUserId);
            Assert.Equal(PtzLockState.NoLock, federated.LockState);
            // Only the camera the proxy owns is saved, and that takes one update.
            Assert.Equal(1, m_directory.SavedUpdates);
            var action = Assert.IsType<PtzCommandAction>(m_directory.Sent.Single());
            Assert.Equal(PtzCommandType.Lock, action.CommandType);
            Assert.Equal(federated.EntityGuid, action.Recipient);
            // The federated camera gets a Lock command instead. Its chain lists the federation
            // user's system first, then the local system with Guard's level of 100.
            Assert.Equal(new[] { "remote", "local" }, action.UserLockingMultiLevelInfo.Select(u => u.RemoteSystemId));
            Assert.Equal(new[] { 3, 100 }, action.UserLockingMultiLevelInfo.Select(u => u.UserLevel));
        }

        [Fact]
        public void BridgeGivesSafeDefaultsUntilConnectedAndAfterTheServiceIsLost()
        {
            var portal = new ServicePortal();
            using (var bridge = new PtzDataProxyBridge(portal))
            {
                // Before any service address is set, the bridge answers with null, false and
                // Unknown instead of throwing.
                Assert.Null(bridge.GetCamera(m_camera.EntityGuid));
                Assert.False(bridge.GetIsPrivilegeGranted((Guid)Privilege.PtzControl, m_supervisor.EntityGuid, m_camera.EntityGuid));
                Assert.Equal(ApplicationType.Unknown, bridge.GetApplicationInfo(m_application.EntityGuid).Type);

                var service = new RemotePtzDataProxy(m_directory, Guid.Empty);
                // The service is published under the same address the bridge is given next.
                portal.PublishService("ptz://role", service);
                int lost = 0;
                bridge.ConnectionLost += (sender, e) => lost++;
                bridge.SetPtzProxyServiceUri("ptz://role");
                // The connection completes off the test thread, so the test polls. It uses
                // WaitFor's return value to fail if the bridge never connects.
                Assert.True(WaitFor(() => bridge.Connected, c => c));
                Assert.Equal("Lobby", bridge.GetCamera(m_camera.EntityGuid).Name);
                Assert.True(bridge.GetIsPrivilegeGranted((Guid)Privilege.PtzControl, m_supervisor.EntityGuid, m_camera.EntityGuid));

                // Disposing the service raises ConnectionLost exactly once. The bridge then falls
                // back to its unconnected answers.
                service.Dispose();
                Assert.Equal(1, lost);
                Assert.Null(bridge.GetCamera(m_camera.EntityGuid));
            }
        }

        /// <summary>
        /// Time starts at a fixed instant and moves only when Advance is called. Timers are kept
        /// for the life of the clock and are never removed.
        /// </summary>
        private sealed class ManualClock : TimeProvider
        {
            private readonly List<ManualTimer> m_timers = new List<ManualTimer>();
            private DateTime m_now = new DateTime(2026, 1, 1, 8, 0, 0, DateTimeKind.Utc);

            public override DateTime UtcNow => m_now;

            public override ITimer GetNewTimer()
            {
                var timer = new ManualTimer();
                m_timers.Add(timer);
                return timer;
            }

            /// <summary>Moves the clock on, then ticks every timer once.</summary>
            public void Advance(TimeSpan span)
            {
                m_now += span;
                // A tick ignores each timer's Interval, AutoReset and whether Start was called.
                // Every Advance therefore gives each timer exactly one Elapsed, however long the
                // span.
                m_timers.ForEach(t => t.Tick());
            }
        }

        /// <summary>
        /// Start and Dispose do nothing. Tick raises Elapsed with null event arguments, so a
        /// handler must not read them.
        /// </summary>
        private sealed class ManualTimer : ITimer
        {
            public event ElapsedEventHandler Elapsed;
            public bool AutoReset { get; set; }
            public double Interval { get; set; }
            public void Start() { }
            public void Dispose() { }
            public void Tick() => Elapsed?.Invoke(this, null);
        }
    }
}
