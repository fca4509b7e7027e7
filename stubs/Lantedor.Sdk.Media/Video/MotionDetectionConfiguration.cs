// Stub (maker's library): internal media SDK type, motion detection weights and sensitivity.
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class MotionDetectionConfiguration
    {
        public MotionDetectionConfiguration()
        {
        }

        public uint H264ChromaWeight { get; set; }
        public uint H264IntraWeight { get; set; }
        public uint H264LumaWeight { get; set; }
        public uint H264VectorWeight { get; set; }
        public uint Sensitivity { get; set; }
    }
}
