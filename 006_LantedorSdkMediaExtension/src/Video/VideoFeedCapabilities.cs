namespace Lantedor.Sdk.Media.Extension.Video
{
    using System;
    using Lantedor.Sdk;
    using Lantedor.Media.Video;
    
    /// <summary>
    /// Defines the different video capabilities a feed can have.
    /// </summary>
    [Flags]
    public enum VideoFeedCapabilities
    {
        /// <summary>
        /// No capability.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoFeedCapabilities.None)]
        None = 0,

        /// <summary>
        /// The feed is able to give the render frame.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoFeedCapabilities.FrameRender)]
        FrameRender = 0x00000001,

        /// <summary>
        /// The feed is able to start the video.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoFeedCapabilities.VideoStart)]
        VideoStart = 0x00000002,

        /// <summary>
        /// The feed is able to stop the video.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoFeedCapabilities.VideoStop)]
        VideoStop = 0x00000004,

        /// <summary>
        /// The feed is able to give the deocde frame.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoFeedCapabilities.FrameDecode)]
        FrameDecode = 0x00000010,

        /// <summary>
        /// The feed is able to resize the view.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoFeedCapabilities.ViewSize)]
        ViewSize = 0x00000020,

        /// <summary>
        /// The feed is able to generate snapshot.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoFeedCapabilities.Snapshot)]
        Snapshot = 0x00000040,

        /// <summary>
        /// The feed is able to do digital zoom.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoFeedCapabilities.DigitalZoom)]
        DigitalZoom = 0x00000080,

        /// <summary>
        /// The feed is able to give video dimensions.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoFeedCapabilities.VideoDimensions)]
        VideoDimensions = 0x00000100,

        /// <summary>
        /// All capabilities.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoFeedCapabilities.All)]
        All = 0x0FFFFFFF
    }
}
