// Stub (maker's library): builds a PTZ command action for a camera.
using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Sentinel.DSProxy.Helpers
{
    public static class ActionHelper
    {
        public static RoutableAction CreateActionPtzCommand(IDatastoreProxy proxy, Guid cameraGuid, PtzCommandType commandType, int parameter1, int parameter2)
        {
            return new PtzCommandAction { CameraId = cameraGuid, CommandType = commandType, Parameter1 = parameter1, Parameter2 = parameter2 };
        }
    }
}
