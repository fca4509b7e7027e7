// Stand-in (media engine): what a MediaPlayerProxy plays: a camera's live streams or a G64 file.
using System;
using Lantedor.Media.Core.PlatformIntegration;
using Lantedor.Media.Core.Streaming;
using Lantedor.Sentinel.Common.Media.CodecPlugins;
using Lantedor.Video.IO;

namespace Lantedor.Media
{
    public class MediaPlayerConfiguration
    {
        public MediaPlayerConfiguration(MediaComponentUsage usage, Guid camera, StreamSpecifications streams,
            DirectoryProxyPlatformAdapter platform, DecodingPipelineConfiguration decoding, object rendering)
        {
            Usage = usage;
            Camera = camera;
            Streams = streams;
            Platform = platform;
            Decoding = decoding;
        }

        public MediaPlayerConfiguration(MediaComponentUsage usage, G64FileFilter file, DirectoryProxyPlatformAdapter platform, DecodingPipelineConfiguration decoding)
        {
            Usage = usage;
            File = file;
            Platform = platform;
            Decoding = decoding;
        }

        public MediaComponentUsage Usage { get; }

        public Guid Camera { get; }

        public StreamSpecifications Streams { get; }

        public G64FileFilter File { get; }

        public DirectoryProxyPlatformAdapter Platform { get; }

        public DecodingPipelineConfiguration Decoding { get; }

        public bool IsSmoothReversePlaybackEnabled { get; set; }
    }

    /// <summary>What a player is used for.</summary>
    public enum MediaComponentUsage
    {
        Live,
        G64File
    }
}
