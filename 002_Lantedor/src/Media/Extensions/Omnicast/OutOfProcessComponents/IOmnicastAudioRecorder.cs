/*
 * Declares an audio recorder that is initialized with an output URL and friendly name, then
 * started and stopped.
 */
namespace Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents
{
	public interface IOmnicastAudioRecorder
	{
        bool Initialize(string audioOutUrl, string friendlyName);
        void StartRecording();
        void StopRecording(); 
	}
}
