// Stub (maker's library): the size of a player's stream and of its viewable part, and the bytes of one frame.
using System;

namespace Lantedor.Media.Video
{
    [Serializable]
    public class VideoDimensionEventArgs : EventArgs
    {
        public VideoDimensionEventArgs(System.Drawing.Size streamDimension, System.Drawing.Size viewableDimension, int frameSizeInBytes)
        {
            StreamWidth = streamDimension.Width;
            StreamHeight = streamDimension.Height;
            ViewableWidth = viewableDimension.Width;
            ViewableHeight = viewableDimension.Height;
            FrameSizeInBytes = frameSizeInBytes;
        }

        public int FrameSizeInBytes { get; private set; }
        public int StreamHeight { get; private set; }
        public int StreamWidth { get; private set; }
        public int ViewableHeight { get; private set; }
        public int ViewableWidth { get; private set; }
    }
}
