// Stub (maker's library): internal media SDK type, video and rendering sizes.
using System;
using System.Windows;

namespace Lantedor.Sdk.Media
{
    public class VideoDimensionRefreshedEventArgs : EventArgs
    {
        public VideoDimensionRefreshedEventArgs(Size dimension, Size renderingDimension)
        {
            Dimension = dimension;
            RenderingDimension = renderingDimension;
        }

        public Size Dimension { get; private set; }
        public Size RenderingDimension { get; private set; }
    }
}
