// Stub (maker's library): an audio recorder engine as the media host drives it: it sends the host's sound to
// the source it was initialized with.
using System;
using System.Threading.Tasks;
using Lantedor.Media.Audio;

namespace Lantedor.Media.Engines.AudioRecorder
{
    public interface IAudioRecorderEngine : IDisposable
    {
        bool Initialize(string audioOutUrl, string friendlyName, IAudioSourceFactory audioSourceFactory);

        Task<bool> StartRecording();

        void StopRecording();
    }
}
