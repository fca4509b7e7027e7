// Stub (maker's library): internal twin of Lantedor.Sdk.Media.Bridge.NetworkTransport, same names and numbers (the converters cast).
using System;

namespace Lantedor.Sdk.Media
{
    [Flags]
    public enum NetworkTransport
    {
        None = 0,
        UnicastTcp = 0x1,
        UnicastUdp = 0x2,
        Multicast = 0x4,
        All = UnicastTcp | UnicastUdp | Multicast
    }
}
