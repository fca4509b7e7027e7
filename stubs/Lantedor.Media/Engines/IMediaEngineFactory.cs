// Stub (maker's library): the media host API a media extension implements to create its engines for a URI scheme.
using System;
using Lantedor.Media.Engines.AudioRecorder;
using Lantedor.Media.Engines.Exporter;
using Lantedor.Media.Engines.Player;
using Lantedor.Media.Engines.PtzCoordinatesManager;

namespace Lantedor.Media.Engines
{
    public interface IMediaEngineFactory
    {
        IAudioPlayerEngine CreateAudioPlayerEngine(Uri source, string friendlyName, MediaContext ctx);
        IAudioRecorderEngine CreateAudioRecorderEngine(Uri source, string friendlyName, MediaContext ctx);
        IExporterEngine CreateExportEngine(Uri source, string friendlyName, MediaContext ctx);
        IPtzCoordinatesManagerEngine CreatePtzEngine(Uri source, string friendlyName, MediaContext ctx);
        IVideoPlayerEngine CreateVideoEngine(Uri source, string friendlyName, MediaContext ctx);
        bool EngineRunsOnDispatcher(Uri source);
    }
}
