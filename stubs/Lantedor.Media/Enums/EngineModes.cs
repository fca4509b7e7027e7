// Stub (maker's library): how a player engine plays (modes), how it reaches its stream (transport), and how a
// PTZ engine receives its coordinates.
using System;

namespace Lantedor.Media.Enums
{
    [Flags]
    public enum PlayerMode
    {
        None = 0,
        PlayLive = 0x01,
        Rewind = 0x02,
        IpDecoding = 0x04,
    }

    [Flags]
    public enum NetworkTransport
    {
        Unknown = 0,
        Unicast = 0x01,
        Http = 0x02,
        Tcp = 0x04,
    }

    public enum ReceivingMode
    {
        Event,
        Polling,
    }
}
