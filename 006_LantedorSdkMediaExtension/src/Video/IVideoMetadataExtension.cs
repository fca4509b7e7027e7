using System;

using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Video;

using MetadataCapability = Lantedor.Media.Video.VideoMetadataCapabilities;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Defines the methods and properties need to support a media engine video metadata extension.
    /// </summary>
    public interface IVideoMetadataExtension : IMediaExtension
    {
        /// <summary>
        /// Gets the capabilities of the extension
        /// </summary>
        VideoMetadataCapabilities VideoMetadataCapabilities { get; }

        /// <summary>
        /// Called by the host after extension has been created.        
        /// </summary>
        /// <param name="initializationParameters">Parameters used for initializing the extension</param>
        bool Initialize(InitializationParameters initializationParameters);

        /// <summary>
        /// This event raises when the IP source for the video feed is refreshed.
        /// </summary>
        [ExtensionCapability(MetadataCapability.HasIpSource)]
        event EventHandler<IpSourceRefreshedEventArgs> IpSourceRefreshed;

        /// <summary>
        /// This event raises when the IP source for the video feed is refreshed.
        /// </summary>
        [ExtensionCapability(MetadataCapability.HasIpSource)]
        event EventHandler<IpSourceRefreshedEventArgs> MulticastIpSourceRefreshed;

        /// <summary>
        /// This event raises when the started time for the video feed is refreshed.
        /// </summary>
        [ExtensionCapability(MetadataCapability.HasStartedSince)]
        event EventHandler<StartedSinceRefreshedEventArgs> StartedSinceRefreshed;

        /// <summary>
        /// This event raises when the RTP packets lost number is refreshed.
        /// </summary>
        [ExtensionCapability(MetadataCapability.HasPacketsLost)]
        event EventHandler<RtpPacketsLostRefreshedEventArgs> PacketsLostRefreshed;

        /// <summary>
        /// This event raises when the frame rate for the video feed is refreshed.
        /// </summary>
        [ExtensionCapability(MetadataCapability.HasFrameRate)]
        event EventHandler<FrameRateRefreshedEventArgs> FrameRateRefreshed;

        /// <summary>
        /// This event raises when the bit rate for the video feed is refreshed.
        /// </summary>
        [ExtensionCapability(MetadataCapability.HasBitRate)]
        event EventHandler<BitRateRefreshedEventArgs> BitRateRefreshed;

        /// <summary>
        /// This event raises when the encoding type (codec) for the video feed is refreshed.
        /// </summary>
        [ExtensionCapability(MetadataCapability.HasEncodingType)]
        event EventHandler<EncodingTypeChangedEventArgs> EncodingTypeChanged;

        /// <summary>
        /// This event raises when the keyframe time interval for the video feed is refreshed.
        /// </summary>
        [ExtensionCapability(MetadataCapability.HasAverageKeyFramesInterval)]
        event EventHandler<AverageKeyFramesIntervalRefreshedEventArgs> AverageKeyFrameIntervalRefreshed;
    }
}
