// Stub (maker's library): internal media SDK type, count of RTP packets lost.
using System;

namespace Lantedor.Sdk.Media
{
    public class RtpPacketsLostRefreshedEventArgs : EventArgs
    {
        public RtpPacketsLostRefreshedEventArgs(uint rtpPacketsLost)
        {
            RtpPacketsLost = rtpPacketsLost;
        }

        public uint RtpPacketsLost { get; set; }
    }
}
