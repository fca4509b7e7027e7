// Stub (maker's library): an audio recorder engine as the media host holds it.
using System;

namespace Lantedor.Media.Engines.AudioRecorder
{
    public interface IAudioRecorderEngine : IDisposable
    {
    }
}
