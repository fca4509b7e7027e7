/*
 * Contract for an audio recorder set up with an output URL and friendly name, then started and
 * stopped.
 */
namespace Lantedor.MediaExtensions.Omnicast.OutOfProcessComponents
{
    public interface IOmnicastAudioRecorder
    {
        #region Methods

        bool Initialize(string audioOutUrl, string friendlyName);

        void StartRecording();

        void StopRecording();

        #endregion
    }
}
