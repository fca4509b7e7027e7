/*
 * Shared base for video extension engines. It keeps the capability set given at construction,
 * exposes its four capability groups as properties and answers capability queries through the Can
 * overloads, which report false once Extension is null. ReadExtensionsParameters gathers the live
 * video and audio stream addresses and the rendering options from a player configuration into the
 * InitializationParameters that subclasses pass to their extension.
 */
namespace Lantedor.Sdk.Media.Extension.Engines
{
    using System.Net.NetworkInformation;
    using Lantedor.Media;
    using Lantedor.Media.Diagnostics;
    using Lantedor.Media.Enums;
    using Lantedor.Media.Video;
    using Lantedor.Net.Streaming;
    using Lantedor.Net.Streaming.Sdp;
    using Lantedor.Sdk.Media.Extension.Sequences;

    /// <summary>
    /// Base class for engines that implement video capabilities extensions.
    /// </summary>
    /// <typeparam name="TExtension">The type of the T extension.</typeparam>
    internal abstract class ExtensionVideoEngineBase<TExtension> : ExtensionEngineBase<TExtension>, IExtensionEngine
        where TExtension : class, IMediaExtension
    {
        #region Fields

        /// <summary>
        /// Required to be non-null by the constructor's Guard check and assigned only there.
        /// </summary>
        protected readonly VideoExtensionCapabilitySet CapabilitySet;

        #endregion

        #region Properties

        public EventCapabilities EventCapabilities
        {
            get { return CapabilitySet.EventCapabilities; }
        }

        public FeatureCapabilities FeatureCapabilities
        {
            get { return CapabilitySet.FeatureCapabilities; }
        }

        public PlaybackCapabilities PlaybackCapabilities
        {
            get { return CapabilitySet.PlaybackCapabilities; }
        }

        public StatisticsCapabilities StatisticsCapabilities
        {
            get { return CapabilitySet.StatisticsCapabilities; }
        }

        /// <summary>
        /// Always Unknown: this base does not track the connection.
        /// </summary>
        public StreamingConnectionStatus StreamingConnectionStatus
        {
            get { return StreamingConnectionStatus.Unknown; }
        }

        #endregion

        protected ExtensionVideoEngineBase(TExtension extension, ExtensionSession session, VideoExtensionCapabilitySet capabilitySet)
            : base(extension, session)
        {
            Guard.ArgumentNotNull(capabilitySet, nameof(capabilitySet));

            CapabilitySet = capabilitySet;
        }

        /// <summary>
        /// Reads only the configuration; a null NetworkAdapterBinding becomes PhysicalAddress.None
        /// as a string, and both stream addresses are looked up with alternatives allowed.
        /// </summary>
        protected static InitializationParameters ReadExtensionsParameters(IMediaPlayerConfiguration configuration)
        {
            var physicalAddress = configuration.NetworkAdapterBinding == null
                                      ? PhysicalAddress.None.ToString()
                                      : configuration.NetworkAdapterBinding.ToString();

            var videoUri = configuration.Streams.Get(MediaType.VIDEO, StreamingMode.LIVE, checkAlternatives: true);
            var audioUri = configuration.Streams.Get(MediaType.AUDIO, StreamingMode.LIVE, checkAlternatives: true);

            return new InitializationParameters
            {
                IsRenderlessOutput = configuration.IsRenderlessOutput,
                AudioUri = audioUri,
                VideoUri = videoUri,
                PhysicalAddress = physicalAddress,
                RenderingSurface = configuration.VideoContainer,
                StretchVideo = configuration.StretchVideoToTile,
            };
        }

        /// <summary>
        /// Extension is checked first, so after the extension is gone every query is false whatever
        /// the set holds.
        /// </summary>
        internal bool Can(VideoMetadataCapabilities capability)
        {
            return Extension != null && CapabilitySet.Can(capability);
        }

        /// <summary>
        /// Same rule as the metadata overload, applied to feed capabilities.
        /// </summary>
        internal bool Can(VideoFeedCapabilities capability)
        {
            return Extension != null && CapabilitySet.Can(capability);
        }

        /// <summary>
        /// Same rule again, applied to playback capabilities.
        /// </summary>
        internal bool Can(VideoPlaybackCapabilities capability)
        {
            return Extension != null && CapabilitySet.Can(capability);
        }
    }
}
