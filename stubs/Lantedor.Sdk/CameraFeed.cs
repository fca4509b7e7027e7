// Stand-in (server): a camera as the directory/archiver server knows it (the feed a caller puts in the engine):
// its picture size, frame rate and the time range its archive holds.
using System;

namespace Lantedor.Sdk
{
    public class CameraFeed
    {
        public CameraFeed(Guid id, int width, int height, double frameRate, DateTime archiveStart, DateTime archiveEnd)
        {
            Id = id;
            Width = width;
            Height = height;
            FrameRate = frameRate;
            ArchiveStart = archiveStart;
            ArchiveEnd = archiveEnd;
        }

        public Guid Id { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public double FrameRate { get; private set; }
        public DateTime ArchiveStart { get; private set; }
        public DateTime ArchiveEnd { get; private set; }
    }
}
