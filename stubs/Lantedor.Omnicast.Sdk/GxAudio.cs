// Stand-in (device): the vendor SDK's audio encoder (talk-back to a camera) and decoder (camera audio);
// they keep the stream they are on, as no sound device is here.
using System;

namespace Lantedor.Omnicast.Sdk
{
    public class GxAudioEncoder : IDisposable
    {
        private GxUIProxy Proxy { get; set; }
        private Guid SendingTo { get; set; }

        public void CreateInstance(GxUIProxy proxy) { Proxy = proxy; }
        public void Destroy(GxUIProxy proxy) { StopSendingAudio(); Proxy = null; }
        public void DisconnectAllDecoder() { }
        public void Dispose() { }

        public void StartSendingAudio(Guid cameraGuid)
        {
            if (Proxy == null || !Proxy.IsLoggedOn)
                throw new InvalidOperationException("The audio encoder needs a logged-on proxy.");
            SendingTo = cameraGuid;
            GxDirectoryStandIn.SetTalkBack(cameraGuid, true);
        }

        public void StopSendingAudio()
        {
            GxDirectoryStandIn.SetTalkBack(SendingTo, false);
            SendingTo = Guid.Empty;
        }
    }

    public class GxAudioDecoder : IDisposable
    {
        private GxUIProxy Proxy { get; set; }
        private Guid ListeningTo { get; set; }

        public void CreateInstance(GxUIProxy proxy) { Proxy = proxy; }
        public void Destroy(GxUIProxy proxy) { StopListeningAudio(); Proxy = null; }
        public void Dispose() { }

        public void StartListeningAudio(Guid audioEncoderGuid)
        {
            if (Proxy == null || !Proxy.IsLoggedOn)
                throw new InvalidOperationException("The audio decoder needs a logged-on proxy.");
            ListeningTo = audioEncoderGuid;
        }

        public void StopListeningAudio() { ListeningTo = Guid.Empty; }
    }
}
