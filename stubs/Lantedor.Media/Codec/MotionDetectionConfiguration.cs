// Stub (maker's library): the codec library's motion-detection settings: the sensitivity and the blocks that count.
namespace Lantedor.Codec
{
    public class MotionDetectionConfiguration
    {
        public int Sensitivity { get; set; }

        public bool[] DetectionZone { get; set; }
    }
}
