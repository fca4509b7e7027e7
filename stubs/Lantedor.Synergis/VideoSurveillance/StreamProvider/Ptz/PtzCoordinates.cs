// Stub (maker's library): a PTZ position as a camera reports it (absolute or relative pan, tilt and zoom).
using System;

namespace Lantedor.VideoSurveillance.StreamProvider.Ptz
{
    public enum PtzCoordinatesType
    {
        AbsoluteCoordinates,
        RelativeCoordinates,
    }

    public class PtzCoordinates
    {
        public PtzCoordinates(PtzCoordinatesType type, float pan, float tilt, float zoom, Guid cameraGuid, Guid userGuid, string userName, Guid sessionGuid)
        {
            Type = type;
            Pan = pan;
            Tilt = tilt;
            Zoom = zoom;
            CameraGuid = cameraGuid;
            UserGuid = userGuid;
            UserName = userName;
            SessionGuid = sessionGuid;
        }

        public PtzCoordinatesType Type { get; private set; }
        public float Pan { get; private set; }
        public float Tilt { get; private set; }
        public float Zoom { get; private set; }
        public Guid CameraGuid { get; private set; }
        public Guid UserGuid { get; private set; }
        public string UserName { get; private set; }
        public Guid SessionGuid { get; private set; }
    }
}
