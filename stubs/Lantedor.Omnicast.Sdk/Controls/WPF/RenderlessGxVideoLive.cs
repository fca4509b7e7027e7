// Stand-in (device): the vendor SDK's renderless live video control (frames from GxVideoControl).
using System;
using Lantedor.Omnicast.Sdk.Events;
using Lantedor.Omnicast.Sdk.GxEvents;
using Lantedor.Omnicast.Sdk.Types;

namespace Lantedor.Omnicast.Sdk.Controls.WPF
{
    public class RenderlessGxVideoLive : GxVideoControl
    {
        public event EventHandler DeviceStarted;
        public event EventHandler<FrameDecodedEventArgs> FrameDecoded;
        public event EventHandler<ErrorEventArgs> VideoStopped;
        public event EventHandler<VirtualCameraNoOutputReceivedEventArgs> VirtualCameraNoOutputReceived;

        public GxVideoUsage VideoUsage { get; set; }
        public bool IsPlaying { get; private set; }

        public void StartLiveVideo(Guid cameraGuid)
        {
            IsPlaying = StartFrames(cameraGuid);
            if (IsPlaying)
                DeviceStarted?.Invoke(this, EventArgs.Empty);
            else
                VirtualCameraNoOutputReceived?.Invoke(this, new VirtualCameraNoOutputReceivedEventArgs(cameraGuid));
        }

        public void StopLiveVideo()
        {
            StopFrames();
            if (IsPlaying)
            {
                IsPlaying = false;
                VideoStopped?.Invoke(this, new ErrorEventArgs(SdkErrors.None, "Live video stopped."));
            }
        }

        protected override DateTime? NextFrameTime()
        {
            return DateTime.UtcNow;
        }

        protected override void OnFrameSent(DateTime frameTime)
        {
            // This stub marks every frame a key frame, unlike encoded camera video, where only
            // some frames are key frames.
            FrameDecoded?.Invoke(this, new FrameDecodedEventArgs(frameTime, true));
        }
    }
}
