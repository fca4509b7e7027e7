using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    /// <summary>
    /// State of one PTZ camera as exchanged with the data proxy. The setters are public because
    /// they have to be read-write for serialization.
    /// </summary>
    [DataContract]
    [BackwardCompatibilityIgnore(true)]
    public class ProxyBufferCamera
    {
        /// <summary>
        /// ProxyBuffer's constructor. Minimum information to build constructor.
        /// </summary>
        public ProxyBufferCamera()
        {
            // Defaults to unlocked. DateTime.MinValue marks that no lock expiry time is set. The
            // delays are 120 seconds idle and 10 seconds lock.
            LockState = PtzLockState.Unlocked;
            PtzLockTimeUp = DateTime.MinValue;
            IdleDelay = Constants.DefaultCameraIdleDelay;
            LockDelay = Constants.DefaultCameraLockDelay;
            IdleAction = PtzIdleActionType.None;
            // LockingUserMultilevelInfo is left null here. Code that reads it must handle null,
            // including on objects deserialized from senders that do not provide it.
            HierarchicalParents = new List<Guid>();
        }

        /// <summary>
        /// Proxy buffer copy constructor. This will create a copy of the provided proxy buffer.
        /// </summary>
        /// <param name="other">Other instance to copy</param>
        public ProxyBufferCamera(ProxyBufferCamera other)
        {
            EncoderId = other.EncoderId;
            FederationUserId = other.FederationUserId;
            FederationUserSecurityLevel = other.FederationUserSecurityLevel;
            // The parents list gets a new list, so edits to it on the copy do not affect the
            // source; this throws if the source list is null.
            HierarchicalParents = new List<Guid>(other.HierarchicalParents);
            Id = other.Id;
            IdleAction = other.IdleAction;
            IdleActionNumber = other.IdleActionNumber;
            IdleDelay = other.IdleDelay;
            LockDelay = other.LockDelay;
            LockingUserAppId = other.LockingUserAppId;
            LockingUserId = other.LockingUserId;
            LockState = other.LockState;
            Name = other.Name;
            PtzLockTimeUp = other.PtzLockTimeUp;
            // Only the list reference is copied, so the copy and the source share one locking-user
            // list and its entries.
            LockingUserMultilevelInfo = other.LockingUserMultilevelInfo;
        }

        /// <summary>
        /// Guid of the encoder binded to this camera.
        /// </summary>
        [DataMember]
        public Guid EncoderId { get; set; }

        /// <summary>
        /// Federation user guid
        /// </summary>
        [DataMember]
        public Guid FederationUserId { get; set; }

        /// <summary>
        /// Federation user security level
        /// </summary>
        [DataMember]
        public byte FederationUserSecurityLevel { get; set; }

        /// <summary>
        /// Hierachical PTZ parents.
        /// </summary>
        [DataMember]
        public List<Guid> HierarchicalParents { get; set; }

        /// <summary>
        /// Id of this camera.
        /// </summary>
        //Members have to be read-write to be serialized.
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Idle action default to none.
        /// </summary>
        [DataMember]
        public PtzIdleActionType IdleAction { get; set; }

        /// <summary>
        /// If idle action is a preset or something else.
        /// </summary>
        [DataMember]
        public int IdleActionNumber { get; set; }

        /// <summary>
        /// Time before camera go back to idle mode. (Idle mode is when someone stop operating a camera)
        /// </summary>
        [DataMember]
        public TimeSpan IdleDelay { get; set; }

        /// <summary>
        /// Time that a user has to move a camera when he asks for a lock before the lock is released
        /// </summary>
        [DataMember]
        public TimeSpan LockDelay { get; set; }

        /// <summary>
        /// AppId of locking user
        /// </summary>
        [DataMember]
        public Guid LockingUserAppId { get; set; }

        /// <summary>
        /// UserId who owns the PTZ lock
        /// </summary>
        [DataMember]
        public Guid LockingUserId { get; set; }

        /// <summary>
        /// State of this camera. Locked, Unlocked, ...
        /// </summary>
        [DataMember]
        public PtzLockState LockState { get; set; }

        /// <summary>
        /// User/Admin given name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Time to lock time up.
        /// </summary>
        [DataMember]
        public DateTime PtzLockTimeUp { get; set; }

        /// <summary>
        /// Info on all the users that have a PTZ lock on this camera in a federation
        /// </summary>
        [DataMember]
        public List<ILockingUserInfo> LockingUserMultilevelInfo { get; set; }

        /// <summary>
        /// Get a string with all the information.
        /// </summary>
        /// <returns> All the information stored regarding a proxy buffer camera instance</returns>
        public override string ToString()
        {
            return "Name = " + Name + "\r\n" +
                    $"CameraId = {Id}\r\n" +
                    $"EncoderId = {EncoderId}\r\n" +
                    $"FederationUserId = {FederationUserId}\r\n" +
                    $"FederationUserSecurityLevel = {FederationUserSecurityLevel}\r\n" +
                    $"IdleAction = {IdleAction}\r\n" +
                    $"IdleActionNumber = {IdleActionNumber}\r\n" +
                    $"IdleDelay = {IdleDelay}\r\n" +
                    $"LockDelay = {LockDelay}\r\n" +
                    $"LockingUserAppId = {LockingUserAppId}\r\n" +
                    $"LockingUserId = {LockingUserId}\r\n" +
                    $"LockState = {LockState}\r\n" +
                    $"PtzLockTimeUp = {PtzLockTimeUp}\r\n";
        }
    }
}
