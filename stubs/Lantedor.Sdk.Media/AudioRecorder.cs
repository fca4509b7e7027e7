// Stand-in (device): the internal media SDK's audio recorder (talk to a camera). No microphone or camera speaker is
// here: it checks the camera with the engine and keeps whether it is recording; starting twice, or before it is
// initialized, is refused.
using System;

namespace Lantedor.Sdk.Media
{
    public class AudioRecorder : IDisposable
    {
        CameraFeed m_camera;

        public event UnhandledExceptionEventHandler UnhandledException;

        bool m_recording;

        public void Initialize(IEngine sdkEngine, Guid cameraGuid)
        {
            if (sdkEngine == null) throw new SdkException("No engine to initialize the audio recorder with.");
            m_camera = sdkEngine.GetCamera(cameraGuid);
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid, Guid clientSubnet)
        {
            Initialize(sdkEngine, cameraGuid);
        }

        public void StartRecording()
        {
            if (m_camera == null) throw new SdkException("The audio recorder is not initialized.");
            if (m_recording) throw new SdkException("The audio recorder is already recording.");
            m_recording = true;
        }

        public void StopRecording()
        {
            m_recording = false;
        }

        public void Dispose()
        {
            m_recording = false;
            m_camera = null;
        }
    }
}
