/*
 * Bridge contract for a live video feed that draws on WPF Canvas surfaces and produces
 * System.Drawing snapshots. Calls come in pairs (StartFeed and StopFeed, SetDigitalZoom and
 * ClearDigitalZoom, RegisterAdditionalRenderingSurface and UnregisterAdditionalRenderingSurface),
 * with Start and Stop events. The VideoFeedCapabilities flags use names matching these members,
 * such as FrameRender, Snapshot, DigitalZoom and ViewSize.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
	using Lantedor.Sdk.Media.Bridge.Video;
	using System;
	using System.Drawing;
	using System.Windows.Controls;
	using Lantedor.Sdk.Media.Bridge;

    public interface IVideoFeedExtension : IMediaExtension, IDisposable
	{
		event EventHandler Start;
		event EventHandler<Lantedor.Sdk.Media.Bridge.FrameDecodedEventArgs> FrameDecode;
		event EventHandler<Lantedor.Sdk.Media.Bridge.Video.FrameReceivedEventArgs> FrameRender;
		event EventHandler<VideoDimensionRefreshedEventArgs> VideoDimensionRefreshed;
		event EventHandler Stop;
		VideoFeedCapabilities VideoFeedCapabilities {get;}
		DateTime LastRenderedFrameTime {get;}
		MediaSize ViewSize {get; set;}
		bool Initialize(InitializationParameters initializationParameters);
		void SetDigitalZoom(int left, int top, int width, int height);
		void ClearDigitalZoom();
		Bitmap SaveSnapshot(SnapshotParameters parameters);
		void StartFeed();
		void StopFeed();
		void UnregisterAdditionalRenderingSurface(Canvas renderingSurface);
		void RegisterAdditionalRenderingSurface(Canvas renderingSurface);
	}
}
