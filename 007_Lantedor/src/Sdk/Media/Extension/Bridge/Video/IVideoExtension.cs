/*
 * Bridge contract for a video extension: initialization returning success, error reports and
 * reinitialize requests.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
    using Lantedor.Sdk.Media.Bridge.Video;
  using System;

    public interface IVideoExtension : IMediaExtension, IDisposable
  {
    event EventHandler<ErrorEventArgs> ErrorOccured;
    event EventHandler Reinitialize;
    bool Initialize(InitializationParameters initializationParameters);
  }
}
