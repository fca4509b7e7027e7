// Stub (maker's library): the media host API's video player engine.
using System;

namespace Lantedor.Media.Engines.Player
{
    public interface IVideoPlayerEngine : IDisposable
    {
    }
}
