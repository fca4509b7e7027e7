// Stub (maker's library): a PTZ command sent as an action to a PTZ device (its recipient).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.VideoSurveillance.Interfaces.Ptz;

namespace Lantedor.Synergis.Routables.Actions
{
    public class PtzCommandAction : RoutableAction, IPtzCommand
    {
        public Guid CameraId { get => Recipient; set => Recipient = value; }
        public Guid UserId { get; set; }
        public Guid UserAppId { get; set; }
        public PtzCommandType CommandType { get; set; }
        public int Parameter1 { get; set; }
        public int Parameter2 { get; set; }
        public List<ILockingUserInfo> UserLockingMultiLevelInfo { get; set; }
    }
}
