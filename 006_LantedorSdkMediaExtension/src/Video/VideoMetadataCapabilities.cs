namespace Lantedor.Sdk.Media.Extension.Video
{
    using System;
    using Lantedor.Sdk;
    using Lantedor.Media.Video;
    /// <summary>
    /// Defines the different capabilities a video metadata can provide.
    /// </summary>
    [Flags]
    public enum VideoMetadataCapabilities
    {
        /// <summary>
        /// No capability.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoMetadataCapabilities.None)]
        None = 0,

        /// <summary>
        /// Current IP source.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoMetadataCapabilities.CurrentIpSource)]
        CurrentIpSource = 0x00000001,

        /// <summary>
        /// Start time.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoMetadataCapabilities.StartTime)]
        StartTime = 0x00000002,

        /// <summary>
        /// Packet lost.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoMetadataCapabilities.PacketLost)]
        PacketLost = 0x00000004,

        /// <summary>
        /// Encoding type.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoMetadataCapabilities.EncodingType)]
        EncodingType = 0x00000008,

        /// <summary>
        /// Video frame rate.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoMetadataCapabilities.FrameRate)]
        FrameRate = 0x00000010,

        /// <summary>
        /// Key frame interval.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoMetadataCapabilities.KeyFrameInterval)]
        KeyFrameInterval = 0x00000020,

        /// <summary>
        /// Bit rate
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoMetadataCapabilities.BitRate)]
        BitRate = 0x00000040,

        /// <summary>
        /// All capabilities.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Video.VideoMetadataCapabilities.All)]
        All = 0x0FFFFFFF
    }
}
