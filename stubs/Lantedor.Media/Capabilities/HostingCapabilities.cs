// Stub (maker's library): where the media host may run an extension: in its own process or in a service host.
using System;

namespace Lantedor.Media.Capabilities
{
    [Flags]
    public enum HostingCapabilities
    {
        None = 0,
        InProcess = 1,
        Locally = InProcess,
        OutOfProcess = 2,
        Remotely = OutOfProcess,
        All = 4095,
    }
}
