/*
 * Bridge contract for a video stream's metadata: after Initialize succeeds, it reports key frame
 * interval, bit rate, encoding type, frame rate, IP source, packet loss and start time through
 * separate events. VideoMetadataCapabilities has flags named for these same items, from
 * CurrentIpSource to BitRate.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
	using Lantedor.Sdk.Media.Bridge;
	using Lantedor.Sdk.Media.Bridge.Video;
	using System;

    public interface IVideoMetadataExtension : IMediaExtension, IDisposable
	{
		event EventHandler<AverageKeyFramesIntervalRefreshedEventArgs> AverageKeyFrameIntervalRefreshed;
		event EventHandler<BitRateRefreshedEventArgs> BitRateRefreshed;
		event EventHandler<EncodingTypeChangedEventArgs> EncodingTypeChanged;
		event EventHandler<FrameRateRefreshedEventArgs> FrameRateRefreshed;
		event EventHandler<IpSourceRefreshedEventArgs> IpSourceRefreshed;
		/// <summary>
		/// Multicast changes reuse the same IpSourceRefreshedEventArgs type as the plain IP source
		/// event; only the event says which source changed.
		/// </summary>
		event EventHandler<IpSourceRefreshedEventArgs> MulticastIpSourceRefreshed;		
		event EventHandler<RtpPacketsLostRefreshedEventArgs> PacketsLostRefreshed;
		event EventHandler<StartedSinceRefreshedEventArgs> StartedSinceRefreshed;
		VideoMetadataCapabilities VideoMetadataCapabilities {get;}
		bool Initialize(InitializationParameters initializationParameters);
	}
}
