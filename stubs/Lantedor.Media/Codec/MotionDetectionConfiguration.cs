// Stub (maker's library): the codec library's motion-detection settings: the H.264 weights and the sensitivity.
namespace Lantedor.Codec
{
    public class MotionDetectionConfiguration
    {
        public uint H264ChromaWeight { get; set; }

        public uint H264IntraWeight { get; set; }

        public uint H264LumaWeight { get; set; }

        public uint H264VectorWeight { get; set; }

        public uint Sensitivity { get; set; }
    }
}
