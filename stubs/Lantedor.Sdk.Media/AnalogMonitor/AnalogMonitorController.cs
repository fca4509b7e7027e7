// Stand-in (server role): the internal media SDK's analog monitor controller. No analog monitor is here: the role's
// monitor (id: the plug-in role id) shows the cameras the engine knows, one after the other; DisplayAnalogMonitorState
// reports each of them as a stream beginning to play, and, when a blocking user is set, asks to block each of them.
using System;
using System.Linq;

namespace Lantedor.Sdk.Media.AnalogMonitor
{
    public class AnalogMonitorController : IDisposable
    {
        const int BlockLevel = 1;
        IEngine m_engine;
        readonly Guid m_monitor;

        internal AnalogMonitorController(IEngine engine, Guid monitor)
        {
            m_engine = engine;
            m_monitor = monitor;
        }

        public event EventHandler<CameraBlockedEventArgs> BlockedCameraRequested;
        public event EventHandler<BeginPlayEventArgs> StreamBeginPlay;

        public Guid CameraBlockingUserId { get; set; }

        public void DisplayAnalogMonitorState()
        {
            if (m_engine == null) throw new SdkException("The analog monitor controller is disposed.");
            foreach (var camera in m_engine.Cameras.ToList())
            {
                var play = StreamBeginPlay;
                if (play != null) play(this, new BeginPlayEventArgs(m_monitor, camera.Id, "YUV420", null));
                var block = BlockedCameraRequested;
                if (block != null && CameraBlockingUserId != Guid.Empty) block(this, new CameraBlockedEventArgs(m_monitor, camera.Id, CameraBlockingUserId, BlockLevel));
            }
        }

        public void Dispose()
        {
            m_engine = null;
        }
    }
}
