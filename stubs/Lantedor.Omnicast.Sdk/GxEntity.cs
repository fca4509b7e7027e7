// Stand-in (server): an entity (camera, archiver) of the directory stand-in, as the SDK hands it out.
using System;
using Lantedor.Omnicast.Sdk.Interfaces;
using Lantedor.Omnicast.Sdk.Types;

namespace Lantedor.Omnicast.Sdk
{
    public class GxEntity : IGxEntity
    {
        public GxEntity(Guid guid, string name, GxAppType applicationType)
        {
            Guid = guid;
            Name = name;
            ApplicationType = applicationType;
        }

        public GxAppType ApplicationType { get; private set; }
        /// <summary>Frames per second a camera sends (stand-in setting).</summary>
        public double FrameRate { get; set; } = 10;
        /// <summary>Frame size a camera sends (stand-in setting).</summary>
        public int Width { get; set; } = 320;
        public int Height { get; set; } = 240;
        public bool Blocked { get; set; }
        public Guid Guid { get; private set; }
        public bool IsPtzLocked { get; private set; }
        public string Name { get; private set; }
        public string TimeZoneId { get; set; } = "UTC";
        public Guid PTZMotorGuid { get; set; }
        /// <summary>PTZ position (stand-in state), moved by the proxy's PTZ commands.</summary>
        public float Pan { get; set; }
        public float Tilt { get; set; }
        public float Zoom { get; set; }

        public bool IsBlocked()
        {
            return Blocked;
        }

        public void LockPtz(bool isLocking)
        {
            IsPtzLocked = isLocking;
        }

        public void Dispose()
        {
        }
    }
}
