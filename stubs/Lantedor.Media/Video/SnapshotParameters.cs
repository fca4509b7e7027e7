// Stub (maker's library): how a snapshot is taken: at a given size, or at the view's size with or without the zoom.
namespace Lantedor.Media.Video
{
    public class SnapshotParameters
    {
        public SnapshotParameters()
        {
        }

        public SnapshotParameters(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public SnapshotParameters(bool applyZoom)
        {
            ApplyZoom = applyZoom;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public bool ApplyZoom { get; private set; }

        public bool WriteDateTime { get; set; }

        public string AdditionalText { get; set; }
    }
}
