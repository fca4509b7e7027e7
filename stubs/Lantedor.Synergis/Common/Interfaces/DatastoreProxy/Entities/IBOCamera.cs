// Stub (maker's library): a camera as the directory holds it (PTZ settings and lock state, its streams).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOCamera : IBOEntity
    {
        IBOOwners Owners { get; }
        Guid VideoEncoderDevice { get; }
        PtzLockState LockState { get; set; }
        Guid LockingUserId { get; }
        Guid LockingUserAppId { get; set; }
        List<ILockingUserInfo> LockingUserMultilevelInfo { get; set; }
        List<IFederationUserInfo> FederationUserMultilevelInfo { get; }
        DateTime PtzLockStateTimeUp { get; set; }
        /// <summary>Seconds.</summary>
        int PtzLockDelay { get; }
        /// <summary>Seconds.</summary>
        int PtzIdleDelay { get; }
        PtzIdleActionType PtzIdleAction { get; }
        int PtzIdleActionNumber { get; }
        void GetAllHierarchicalParents(ref List<Guid> parents);
        byte GetUserSecurityLevel();
        void BeginEdit();
        void EndEdit();

        /// <summary>The streams of the camera for the given use, as seen from the given network.</summary>
        StreamCollection GetStreams(Guid network, StreamUsage usage);
    }
}
