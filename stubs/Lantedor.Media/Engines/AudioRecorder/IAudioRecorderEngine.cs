// Stub (maker's library): the media host API's audio recorder (talk-back) engine.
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
