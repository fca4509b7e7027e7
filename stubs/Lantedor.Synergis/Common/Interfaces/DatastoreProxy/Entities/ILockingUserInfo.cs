// Stub (maker's library): one user of a PTZ lock chain (federation levels). Chains are compared element by element
// (SequenceEqual), which uses this equality.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface ILockingUserInfo : IEquatable<ILockingUserInfo>
    {
        Guid UserId { get; }
        int UserLevel { get; }
        string RemoteSystemId { get; }
        bool SkipPtzEvaluation { get; set; }
    }
}
