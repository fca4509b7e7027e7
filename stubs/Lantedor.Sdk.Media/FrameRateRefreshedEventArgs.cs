// Stub (maker's library): internal media SDK type, frame rate of a stream.
using System;

namespace Lantedor.Sdk.Media
{
    public class FrameRateRefreshedEventArgs : EventArgs
    {
        public FrameRateRefreshedEventArgs(double frameRate)
        {
            FrameRate = frameRate;
        }

        public double FrameRate { get; set; }
    }
}
