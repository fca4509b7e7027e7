// Stub (maker's library): a PTZ coordinates engine as the media host drives it: commands out, coordinates back.
using System;
using Lantedor.Media.Core.PlatformIntegration;
using Lantedor.Media.CustomEventArgs;
using Lantedor.Media.Enums;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Media.Engines.PtzCoordinatesManager
{
    public interface IPtzCoordinatesManagerEngine : IDisposable
    {
        event EventHandler<PtzCoordinatesEventArgs> CoordinatesReceived;

        void ControlPtz(PtzCommandType commandType, int arg1, int arg2);

        void Initialize(Guid cameraGuid, string ptzUrl, ReceivingMode receivingMode, string friendlyName, IPlatformAdapter platformAdapter);
    }
}
