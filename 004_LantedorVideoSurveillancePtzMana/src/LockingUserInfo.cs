using System;
using System.Runtime.Serialization;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    /// <summary>
    /// Represents information about a locking user in an environment with federation 
    /// (even if there is only one level and no federation)
    /// </summary>
    [DataContract]
    public class LockingUserInfo : ILockingUserInfo, IEquatable<ILockingUserInfo>, IEquatable<IFederationUserInfo>
    {
        /// <summary>
        /// The user's GUID
        /// </summary>
        //Members have to be read-write to be serialized.
        [DataMember]
        public Guid UserId { get; set; }
         
        /// <summary>
        /// Federation user priority level on system where the camera is
        /// </summary>
        [DataMember]
        public int UserLevel { get; set; }

        /// <summary>
        /// The identifier of the remote system
        /// </summary>
        [DataMember]
        public string RemoteSystemId { get; set; }

        /// <summary>
        /// Indicate if ptz priority of this locking user needs to be evaluated
        /// </summary>
        [DataMember]
        public bool SkipPtzEvaluation { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public LockingUserInfo()
        {
            // The following is required when a LockingUserInfo is created, 
            // because when ProxyBufferCamera objects are deserialized, LockingUserMultilevelInfo does not exist
            // thus LockingUserId is null at some point in the last patch
            UserId = Guid.Empty;
            // A new locking user starts at the strongest priority level, not the weakest.
            UserLevel = (int)Constants.HighestPriority;
            // Set to empty rather than null so that a new instance starts with a defined
            // remote system identifier.
            RemoteSystemId = string.Empty;
        }

        /// <summary>
        /// Constructor taking every value
        /// </summary>
        public LockingUserInfo(Guid userId, int userLevel, string remoteSystemId, bool skipPtzEvaluation)
        {
            UserId = userId;
            UserLevel = userLevel;
            RemoteSystemId = remoteSystemId ?? string.Empty;
            SkipPtzEvaluation = skipPtzEvaluation;
        }

        /// <summary>
        /// Checks if <paramref name="other"/> equals to this object
        /// </summary>
        /// <returns><c>true</c> if <paramref name="other"/> equals to this instance; otherwise <c>false</c>.</returns>
        public bool Equals(ILockingUserInfo other)
        {
            if (other == null)
            {
                return false;
            }

            return UserId.Equals(other.UserId) && UserLevel == other.UserLevel && string.Equals(RemoteSystemId, other.RemoteSystemId) &&
                   SkipPtzEvaluation == other.SkipPtzEvaluation;
        }

        /// <summary>
        /// Gets this object's string representation
        /// </summary>
        /// <returns>This object's string representation</returns>
        public override string ToString()
        {
            return $"User {UserId}: level {UserLevel} on system {RemoteSystemId} (skip: {SkipPtzEvaluation}).";
        }

        ///<inheritdoc/>
        public bool Equals(IFederationUserInfo other)
        {
            if (other == null)
            {
                return false;
            }

            return UserId.Equals(other.UserId) && UserLevel == other.UserLevel && string.Equals(RemoteSystemId, other.RemoteSystemId) &&
                   SkipPtzEvaluation == other.SkipPtzEvaluation;
        }
    }
}
