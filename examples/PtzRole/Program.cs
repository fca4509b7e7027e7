using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Lantedor.Diagnostics.Logging;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.DirectoryStandIn;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.VideoSurveillance.PtzManagement;

namespace PtzRole
{
    /// <summary>
    /// Does what a server role does with the PTZ management agent: fills a (stand-in) directory with one PTZ camera
    /// and two users of different priorities, creates the agent over it, validates users' commands and prints the
    /// statuses, the events the agent raised, what it sent to the directory, and its two debug commands.
    /// </summary>
    internal static class Program
    {
        private static int Main()
        {
            var directory = new StandInDirectory();
            // PTZ commands are made an audited activity; any audit-trail actions that reach
            // directory.Sent are printed at the end.
            directory.Configuration.AuditedActivities.Add(KnownActivityTypes.PtzCommands);
            var camera = directory.Add(new StandInCamera { Name = "Lobby PTZ" });
            var encoder = directory.Add(new StandInVideoEncoder { Name = "Lobby encoder", CameraId = camera.EntityGuid });
            // Camera and encoder point at each other: the camera is added first so its EntityGuid
            // exists for the encoder, and it is given the encoder's afterwards.
            camera.VideoEncoderDevice = encoder.EntityGuid;
            var application = directory.Add(new StandInApplication { Name = "Desk", AppType = ApplicationType.Client, ApplicationVersion = "1.0", MachineName = Environment.MachineName });
            // The two users differ only in name and SecurityLevel, 10 against 100, so their
            // results can be compared command by command.
            var supervisor = directory.Add(new StandInUser { Name = "Supervisor", SecurityLevel = 10 });
            var guard = directory.Add(new StandInUser { Name = "Guard", SecurityLevel = 100 });
            foreach (var user in new[] { supervisor, guard })
            {
                // Both rights are granted per user and for this camera only; the fresh camera id
                // of the last Send has no grants at all.
                directory.Grant(Privilege.PtzControl, user.EntityGuid, camera.EntityGuid);
                directory.Grant(Privilege.LockPtz, user.EntityGuid, camera.EntityGuid);
            }

            // The agent is disposed at the end of this block, which comes after the wait below, so
            // the background camera updates can be saved first.
            using (var agent = new PtzManagementAgent(directory, null, GlobalLogManager.CreateInstanceLogger(directory, "PtzRole")))
            {
                agent.EventSent += (sender, e) => Console.WriteLine("  event: " + e.Event);

                Send(agent, supervisor, camera.EntityGuid, application.EntityGuid, PtzCommandType.ImmediateMove);
                Send(agent, guard, camera.EntityGuid, application.EntityGuid, PtzCommandType.ImmediateMove);
                Send(agent, supervisor, camera.EntityGuid, application.EntityGuid, PtzCommandType.SetExplicitLock);
                Send(agent, guard, camera.EntityGuid, application.EntityGuid, PtzCommandType.SetExplicitLock);
                // Debug commands are the non-public instance methods of ProxyBuffer that carry
                // UserCommandAttribute. Each is invoked with no arguments on the agent's buffer,
                // and its return value is written as it is. They run between the lock requests and
                // the release.
                foreach (MethodInfo command in typeof(ProxyBuffer).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                             .Where(m => m.GetCustomAttribute<UserCommandAttribute>() != null))
                {
                    Console.WriteLine($"debug command {command.Name}:");
                    Console.Write(command.Invoke(agent.ProxyBuffer, null));
                }

                Send(agent, supervisor, camera.EntityGuid, application.EntityGuid, PtzCommandType.ClearExplicitLock);
                // A new Guid names a camera that the directory does not hold.
                Send(agent, guard, Guid.NewGuid(), application.EntityGuid, PtzCommandType.ImmediateMove);

                // The agent hands its camera updates to the directory in the background: those of a command at once,
                // those of a lock change on its next one-second tick.
                for (int i = 0; i < 50 && directory.SavedUpdates < 2; i++)
                {
                    // The loop waits at most 50 times 100 ms, about five seconds. It leaves early
                    // once two updates are saved; otherwise it goes on and prints whatever count
                    // was reached.
                    Thread.Sleep(100);
                }
            }

            Console.WriteLine($"directory: camera {camera.LockState}, {directory.SavedUpdates} update(s) saved, sent to it:");
            foreach (var routable in directory.Sent)
            {
                // Only InsertActivityTrailsAction routables give a trail. Single requires exactly
                // one entry and throws otherwise; every other routable is printed with its
                // ToString.
                var trail = (routable as InsertActivityTrailsAction)?.InsertList.Single();
                Console.WriteLine("  " + (trail == null ? routable.ToString() : $"audit trail: {trail.InitiatorEntityName} on {trail.ImpactedEntityName}: {trail.Description}"));
            }
            return 0;
        }

        private static void Send(PtzManagementAgent agent, StandInUser user, Guid cameraId, Guid applicationId, PtzCommandType commandType)
        {
            // The locking info lists only the sending user.
            var command = new PtzCommandAction
            {
                CameraId = cameraId,
                UserId = user.EntityGuid,
                UserAppId = applicationId,
                CommandType = commandType,
                UserLockingMultiLevelInfo = new List<ILockingUserInfo> { new LockingUserInfo { UserId = user.EntityGuid } }
            };
            Console.WriteLine($"{user.Name} {commandType}: {agent.ValidatePtzCommand(command)}");
        }
    }
}
