// Stub (maker's library): internal media SDK type, a request to block a camera on an analog monitor.
using System;

namespace Lantedor.Sdk.Media.AnalogMonitor
{
    public class CameraBlockedEventArgs : EventArgs
    {
        public CameraBlockedEventArgs(Guid analogMonitorId, Guid cameraId, Guid userId, int blockLevel)
        {
            AnalogMonitorId = analogMonitorId;
            CameraId = cameraId;
            UserId = userId;
            BlockLevel = blockLevel;
        }

        public Guid AnalogMonitorId { get; private set; }
        public Guid CameraId { get; private set; }
        public Guid UserId { get; private set; }
        public int BlockLevel { get; private set; }
    }
}
