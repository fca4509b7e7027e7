/*
 * Builds the Omnicast engines and media outputs that the media core asks for through
 * IMediaEngineFactory. Each engine method returns a fresh engine without using its arguments; only
 * CreateMediaOutput reads its inputs, choosing an output chain by media type and component usage.
 */
namespace Lantedor.MediaExtensions.Omnicast
{
    using System;
    using Lantedor.Media;
    using Lantedor.Media.Audio;
    using Lantedor.Media.Export;
    using Lantedor.Media.Ptz;
    using Lantedor.Media.Video;
    using Lantedor.MediaExtensions.Omnicast.Engine;
    using Lantedor.Media.Core.MediaPlayer;
    using Lantedor.Media.Rendering.Outputs;
    using Lantedor.Media.Core;
    using Lantedor.Media.Rendering.Renderer.Transformation;
    using Lantedor.Sentinel.Common.Config.Enumerations;
    using Lantedor.VideoSurveillance.StreamProvider.Security;

    internal sealed class OmnicastMediaFactory : IMediaEngineFactory
    {
        #region IMediaEngineFactory Members

        public IAudioPlayerEngine CreateAudioPlayerEngine(Uri source, string friendlyName, MediaContext ctx)
        {
            return new OmnicastAudioPlayerEngine();
        }

        public IAudioRecorderEngine CreateAudioRecorderEngine(Uri source, string friendlyName, MediaContext ctx, SecurityInformationSource securityInformationSource)
        {
            return new OmnicastAudioRecorderEngine();
        }

        public IExporterEngine CreateExportEngine(IExportConfiguration exportConfiguration, MediaContext ctx)
        {
            return new OmnicastExporterEngine();
        }

        public IPtzCoordinatesManagerEngine CreatePtzEngine(Uri source, MediaContext ctx, Guid localNetworkId)
        {
            return new OmnicastPtzCoordinatesManagerEngine();
        }

        public IMediaOutput CreateMediaOutput(IPlayerEngine playerEngine, IMediaPlayerConfiguration config, Guid mediaType)
        {
            // Video is tested first; a video type always gets a host-process output fed from the
            // player engine's sink.
            if (StreamingType.IsVideo(mediaType))
            {
                var hostProcessVideoOutput = new ToHostProcessVideoOutput(config.MediaContext, config.RenderingSpecifications, config.Usage, playerEngine.Sink);
                // A defined usage gets the host-process output alone; with Undefined usage a
                // display output, built with image transformations from the same rendering
                // specifications, is combined with it in a composite for the context.
                return (config.Usage != MediaComponentUsage.Undefined) ? hostProcessVideoOutput :
                                                                        CompositeVideoOutput.From(config.MediaContext.ContextId,
                                                                                                    StreamingType.Video,
                                                                                                    new ToDisplayVideoOutput(config.MediaContext.ContextId,
                                                                                                    config.RenderingSpecifications,
                                                                                                    ImageTransformationBuilder.New(config.RenderingSpecifications)),
                                                                                                    hostProcessVideoOutput);
            }

            if (StreamingType.IsAudio(mediaType))
            {
                // Audio gets a NoOutput, so no rendering chain is built for it here.
                return new NoOutput();
            }

            // Any other media type is rejected with NotSupportedException, naming the type in its
            // message.
            throw new NotSupportedException(string.Format("MediaType {0} not supported", mediaType));
        }

        public IVideoPlayerEngine CreateVideoEngine(IMediaPlayerConfiguration configuration)
        {
            return new OmnicastVideoPlayerEngine();
        }

        #endregion
    }
}
