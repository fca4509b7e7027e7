// Stand-in (server): the entities the stand-in directory holds, as an example or a test puts them in.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.DirectoryStandIn
{
    public abstract class StandInEntity : IBOEntity
    {
        public Guid EntityGuid { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public int LogicalId { get; set; }
        internal StandInDirectory Directory { get; set; }
    }

    public class StandInCamera : StandInEntity, IBOCamera, IBOOwners
    {
        public IBOOwners Owners => this;
        public Guid MasterRole { get; set; }
        /// <summary>The frame size and rate of the camera's stand-in video.</summary>
        public int Width { get; set; } = 640;
        public int Height { get; set; } = 480;
        public int FrameRate { get; set; } = 30;
        public Guid VideoEncoderDevice { get; set; }
        public PtzLockState LockState { get; set; }
        /// <summary>The first user of the lock chain.</summary>
        public Guid LockingUserId => LockingUserMultilevelInfo?.FirstOrDefault()?.UserId ?? Guid.Empty;
        public Guid LockingUserAppId { get; set; }
        public List<ILockingUserInfo> LockingUserMultilevelInfo { get; set; } = new List<ILockingUserInfo>();
        public List<IFederationUserInfo> FederationUserMultilevelInfo { get; set; } = new List<IFederationUserInfo>();
        public DateTime PtzLockStateTimeUp { get; set; }
        public int PtzLockDelay { get; set; } = 10;
        public int PtzIdleDelay { get; set; } = 120;
        public PtzIdleActionType PtzIdleAction { get; set; }
        public int PtzIdleActionNumber { get; set; }
        public List<Guid> HierarchicalParents { get; set; } = new List<Guid>();

        public void GetAllHierarchicalParents(ref List<Guid> parents)
        {
            parents.AddRange(HierarchicalParents);
        }

        /// <summary>The level of the federation user (first of the chain), 0 without federation.</summary>
        public byte GetUserSecurityLevel()
        {
            return FederationUserMultilevelInfo.FirstOrDefault()?.UserLevel ?? 0;
        }

        public void BeginEdit()
        {
        }

        /// <summary>An edit made through the directory proxy is told to its listeners as a local update.</summary>
        public void EndEdit()
        {
            Directory?.Change(EntityGuid, ValidFlags.Entity, true);
        }

        public StreamCollection GetStreams(Guid network, StreamUsage usage)
        {
            var streams = new StreamCollection();
            streams.Add(EntityGuid, StreamingType.Video, StreamingMode.RecordingServer, usage);
            return streams;
        }
    }

    public class StandInFederationUser : IFederationUserInfo
    {
        public Guid UserId { get; set; }
        public byte UserLevel { get; set; }
        public string RemoteSystemId { get; set; }
        public bool SkipPtzEvaluation { get; set; }
    }

    public class StandInUser : StandInEntity, IBOUser
    {
        /// <summary>The user's PTZ priority (1 strongest ... 254 weakest).</summary>
        public byte SecurityLevel { get; set; } = 254;
        public bool IsAdministrator { get; set; }
        public string Password { get; set; } = string.Empty;
        /// <summary>PTZ priorities on given entities (a camera or a parent of cameras).</summary>
        public Dictionary<Guid, int> PtzPriorities { get; } = new Dictionary<Guid, int>();

        public IEnumerable<IPtzPriority> PtzPrioritiesRecursive => PtzPriorities.Select(p => new PtzPriority { Task = p.Key, Priority = p.Value });

        public byte GetSecurityLevelForCamera(Guid cameraId)
        {
            return PtzPriorities.TryGetValue(cameraId, out int priority) ? (byte)priority : SecurityLevel;
        }

        private sealed class PtzPriority : IPtzPriority
        {
            public Guid Task { get; set; }
            public int Priority { get; set; }
        }
    }

    public class StandInVideoEncoder : StandInEntity, IBOVideoEncoderDevice
    {
        public Guid CameraId { get; set; }
    }

    public class StandInApplication : StandInEntity, IBOApplication
    {
        public ApplicationType AppType { get; set; }
        public string ApplicationVersion { get; set; }
        public string MachineName { get; set; }
    }

    public class StandInSystemConfiguration : IBOSystemConfiguration, IBOLicense, IBOLicenseObject
    {
        /// <summary>Activity types kept in the audit trail.</summary>
        public HashSet<Guid> AuditedActivities { get; } = new HashSet<Guid>();
        public string SystemId { get; set; } = string.Empty;
        public IBOLicense License => this;
        public IBOLicenseObject ActualLicenseObject => this;
        public Guid LocalNetwork { get; set; } = Guid.NewGuid();

        public bool IsEnabledAuditLog(Guid activityType)
        {
            return AuditedActivities.Contains(activityType);
        }
    }
}
