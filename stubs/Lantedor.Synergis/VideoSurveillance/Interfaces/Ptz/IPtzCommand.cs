// Stub (maker's library): a PTZ command a user sends to a camera, with the user's lock chain (federation levels).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.VideoSurveillance.Interfaces.Ptz
{
    public interface IPtzCommand
    {
        Guid CameraId { get; }
        Guid UserId { get; }
        Guid UserAppId { get; }
        PtzCommandType CommandType { get; }
        int Parameter1 { get; }
        int Parameter2 { get; }
        List<ILockingUserInfo> UserLockingMultiLevelInfo { get; }
    }
}
