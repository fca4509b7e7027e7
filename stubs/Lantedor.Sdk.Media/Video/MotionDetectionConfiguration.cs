// Stub (maker's library): internal media SDK type, motion detection weights and sensitivity.
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class MotionDetectionConfiguration
    {
        public MotionDetectionConfiguration()
        {
        }

        /// <summary>The codec library's settings, as the SDK takes them.</summary>
        public MotionDetectionConfiguration(Lantedor.Codec.MotionDetectionConfiguration configuration)
        {
            H264ChromaWeight = configuration.H264ChromaWeight;
            H264IntraWeight = configuration.H264IntraWeight;
            H264LumaWeight = configuration.H264LumaWeight;
            H264VectorWeight = configuration.H264VectorWeight;
            Sensitivity = configuration.Sensitivity;
        }

        public uint H264ChromaWeight { get; set; }
        public uint H264IntraWeight { get; set; }
        public uint H264LumaWeight { get; set; }
        public uint H264VectorWeight { get; set; }
        public uint Sensitivity { get; set; }
    }
}
