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

        /// <summary>The media host's snapshot options, as the SDK takes them.</summary>
        public static SnapshotParameters Create(Lantedor.Media.Video.SnapshotParameters parameters)
        {
            var created = parameters.Width > 0 && parameters.Height > 0
                ? new SnapshotParameters(parameters.Width, parameters.Height)
                : new SnapshotParameters(parameters.ApplyZoom);
            created.WriteDateTime = parameters.WriteDateTime;
            created.AdditionalText = parameters.AdditionalText;
            return created;
        }

        public string AdditionalText { get; set; }
        public bool ApplyDigitalZoom { get; private set; }
        public int? OutputHeight { get; private set; }
        public int? OutputWidth { get; private set; }
        public bool WriteDateTime { get; set; }
    }
}
