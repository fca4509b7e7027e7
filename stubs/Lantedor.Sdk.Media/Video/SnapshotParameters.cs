// Stub (maker's library): internal media SDK snapshot options (output size, or the digital zoom applied).
namespace Lantedor.Sdk.Media.Video
{
    public class SnapshotParameters
    {
        public SnapshotParameters()
        {
        }

        public SnapshotParameters(int outputWidth, int outputHeight)
        {
            OutputWidth = outputWidth;
            OutputHeight = outputHeight;
        }

        public SnapshotParameters(bool applyDigitalZoom)
        {
            ApplyDigitalZoom = applyDigitalZoom;
        }

        public string AdditionalText { get; set; }
        public bool ApplyDigitalZoom { get; private set; }
        public int? OutputHeight { get; private set; }
        public int? OutputWidth { get; private set; }
        public bool WriteDateTime { get; set; }
    }
}
