// Stub (maker's library): creates the media engines of one URI scheme for the media host.
using System;
using Lantedor.Media.Engines.AudioRecorder;
using Lantedor.Media.Engines.Exporter;
using Lantedor.Media.Engines.Player;
using Lantedor.Media.Engines.PtzCoordinatesManager;

namespace Lantedor.Media.Engines
{
    public interface IMediaEngineFactory
    {
        IAudioPlayerEngine CreateAudioPlayerEngine(Uri source, string friendlyName, MediaContext context);

        IAudioRecorderEngine CreateAudioRecorderEngine(Uri source, string friendlyName, MediaContext context);

        IExporterEngine CreateExportEngine(Uri source, string friendlyName, MediaContext context);

        IPtzCoordinatesManagerEngine CreatePtzEngine(Uri source, string friendlyName, MediaContext context);

        IVideoPlayerEngine CreateVideoEngine(Uri source, string friendlyName, MediaContext context);

        bool EngineRunsOnDispatcher(Uri source);
    }
}
