// Stub (maker's library): internal media SDK type, bit rate of a stream, raised by a player.
using System;

namespace Lantedor.Sdk.Media
{
    public class BitRateRefreshedEventArgs : EventArgs
    {
        public BitRateRefreshedEventArgs(double bitRate)
        {
            BitRate = bitRate;
        }

        public double BitRate { get; set; }
    }
}
