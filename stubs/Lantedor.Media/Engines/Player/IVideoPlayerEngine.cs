// Stub (maker's library): a video player engine as the media host drives it.
using System;
using Lantedor.Media.Enums;

namespace Lantedor.Media.Engines.Player
{
    public interface IVideoPlayerEngine : IDisposable
    {
        event EventHandler Started;

        event EventHandler Stopped;

        PlayerState State { get; }

        double BitRate { get; }

        double FrameRate { get; }

        FeatureCapabilities FeatureCapabilities { get; }

        PlaybackCapabilities PlaybackCapabilities { get; }

        void Initialize(IMediaPlayerConfiguration configuration);

        void PlayLive();

        void Stop();
    }
}
