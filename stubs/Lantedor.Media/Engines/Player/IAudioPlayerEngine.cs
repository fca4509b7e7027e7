// Stub (maker's library): an audio player engine as the media host drives it.
using System;
using System.Threading.Tasks;
using Lantedor.Media.Enums;

namespace Lantedor.Media.Engines.Player
{
    public interface IAudioPlayerEngine : IDisposable
    {
        event EventHandler Started;

        event EventHandler Stopped;

        PlayerState State { get; }

        Task InitializeAsync(IMediaPlayerConfiguration configuration);

        void PlayLive();

        void Stop();
    }
}
