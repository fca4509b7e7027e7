using System;
using System.Drawing;
using System.Windows.Controls;
using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Video;

using FeedCapability = Lantedor.Media.Video.VideoFeedCapabilities;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// This interface defines the basic behaviors for a Video.
    /// </summary>
    public interface IVideoFeedExtension : IMediaExtension
    {
        /// <summary>
        /// Gets the capabilities of the extension
        /// </summary>
        VideoFeedCapabilities VideoFeedCapabilities { get; }

        /// <summary>
        /// Gets the time stamp of the last frame that has been sent to the client.
        /// </summary>
        [ExtensionCapability(FeedCapability.HasLastFrameTimestamp)]
        DateTime LastRenderedFrameTime { get; }

        /// <summary>
        /// Gets or sets the size of the video view in pixels.
        /// </summary>
        [ExtensionCapability(FeedCapability.HasViewSizeProperty)]
        MediaSize ViewSize { get; set; }

        /// <summary>
        /// Starts the video feed.
        /// </summary>
        void StartFeed();

        /// <summary>        
        /// Called by the host after extension has been created.        
        /// </summary>
        /// <param name="initializationParameters">Parameters used for initializing the extension</param>
        bool Initialize(InitializationParameters initializationParameters);

        /// <summary>
        /// Stops playing the video.
        /// </summary>
        void StopFeed();

        /// <summary>
        /// This event tells the client that streaming server (live video) has started.
        /// </summary>
        [ExtensionCapability(FeedCapability.CanSendStartEvent)]
        event EventHandler Start;

        /// <summary>
        /// The event tells the client to update its timeline marker for live playback.
        /// </summary>
        [ExtensionCapability(FeedCapability.HasLastFrameTimestamp)]
        event EventHandler<FrameReceivedEventArgs> FrameRender;

        /// <summary>
        /// The event to tell the client to turn off the playing status indicator, and stop the image change effect.
        /// </summary>
        [ExtensionCapability(FeedCapability.CanSendStopEvent)]
        event EventHandler Stop;

        /// <summary>
        /// This event raises when the decoder successfully decode a frame.
        /// </summary>
        [ExtensionCapability(FeedCapability.CanSendFrameDecodedEvent)]
        event EventHandler<FrameDecodedEventArgs> FrameDecode;

        /// <summary>
        /// Saves the current snapshot
        /// </summary>
        /// <returns>An image of the current snapshot.</returns>
        [ExtensionCapability(FeedCapability.SnapshotOperation)]
        Bitmap SaveSnapshot(SnapshotParameters parameters);

        /// <summary>
        /// This event raises when the video dimension changes for any reason.
        /// </summary>
        [ExtensionCapability(FeedCapability.CanSendVideoDimensionEvent)]
        event EventHandler<VideoDimensionRefreshedEventArgs> VideoDimensionRefreshed;

        /// <summary>
        /// Sets the digital zoom state.
        /// </summary>
        /// <param name="left">X coordinate of the lower left corner.</param>
        /// <param name="top">Y coordinate of the lower left corner.</param>
        /// <param name="width">Width of the rectangle.</param>
        /// <param name="height">Height of the rectangle.</param>
        [ExtensionCapability(FeedCapability.CanSetDigitalZoom)]
        void SetDigitalZoom(int left, int top, int width, int height);

        /// <summary>
        /// Clears the digital zoom state.
        /// </summary>
        [ExtensionCapability(FeedCapability.CanSetDigitalZoom)]
        void ClearDigitalZoom();

        /// <summary>
        /// Registers an additional rendering surface.
        /// </summary>
        /// <param name="renderingSurface">The surface to register.</param>
        void RegisterAdditionalRenderingSurface(Canvas renderingSurface);

        /// <summary>
        /// Unregisters an additional rendering surface.
        /// </summary>
        /// <param name="renderingSurface">The surface to unregister.</param>
        void UnregisterAdditionalRenderingSurface(Canvas renderingSurface);
    }
}
