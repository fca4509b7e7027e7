// Stub (maker's library): settings of a player's decoding pipeline.
namespace Lantedor.Sentinel.Common.Media.CodecPlugins
{
    public class DecodingPipelineConfiguration
    {
        public bool IsDeinterlacingEnabled { get; set; }
    }
}
