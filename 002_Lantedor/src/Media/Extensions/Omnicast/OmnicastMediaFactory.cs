/*
 * Creates Omnicast engines for the media framework. Each create method ignores its source,
 * friendly name and context, and returns a fresh engine built with no arguments. Any setup for a
 * particular source therefore has to be done on the returned engine.
 */
using Lantedor.Media.Engines;
using Lantedor.Media.Engines.AudioRecorder;
using Lantedor.Media.Engines.Exporter;
using Lantedor.Media.Engines.Player;
using Lantedor.Media.Engines.PtzCoordinatesManager;
using Lantedor.Media.Extensions.Omnicast.Engine;
using System;

namespace Lantedor.Media.Extensions.Omnicast
{
    /// <summary>
    /// Media factory that produces Omnicast media engines
    /// </summary>
    internal sealed class OmnicastMediaFactory : IMediaEngineFactory
    {
        #region IMediaEngineFactory Members

        public IAudioPlayerEngine CreateAudioPlayerEngine(Uri source, string friendlyName, MediaContext ctx)
        {
            return new OmnicastAudioPlayerEngine();
        }

        public IAudioRecorderEngine CreateAudioRecorderEngine(Uri source, string friendlyName, MediaContext ctx)
        {
            return new OmnicastAudioRecorderEngine();
        }

        public IExporterEngine CreateExportEngine(Uri source, string friendlyName, MediaContext ctx)
        {
            return new OmnicastExporterEngine();
        }

        public IPtzCoordinatesManagerEngine CreatePtzEngine(Uri source, string friendlyName, MediaContext ctx)
        {
            return new OmnicastPtzCoordinatesManagerEngine();
        }

        public IVideoPlayerEngine CreateVideoEngine(Uri source, string friendlyName, MediaContext ctx)
        {
            return new OmnicastVideoPlayerEngine();
        }

        /// <summary>
        /// The source is never inspected, so this returns true for every source, including null.
        /// Every engine from this factory is reported as running on the dispatcher.
        /// </summary>
        public bool EngineRunsOnDispatcher(Uri source)
        {
            return true;
        }

        #endregion
    }
}
