// Stub (maker's library): the media host API's audio player engine, as the host drives it.
using System;
using System.Threading.Tasks;

namespace Lantedor.Media.Engines.Player
{
    public interface IAudioPlayerEngine : IDisposable
    {
        Task InitializeAsync(IMediaPlayerConfiguration configuration);
        void PlayLive();
        void Pause();
        void Stop();
    }
}
