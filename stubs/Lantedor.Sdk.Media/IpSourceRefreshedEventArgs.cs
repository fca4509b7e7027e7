// Stub (maker's library): internal media SDK type, address a stream comes from.
using System;
using System.Net;

namespace Lantedor.Sdk.Media
{
    public class IpSourceRefreshedEventArgs : EventArgs
    {
        public IpSourceRefreshedEventArgs(IPEndPoint ipSource)
        {
            IpSource = ipSource;
        }

        public IPEndPoint IpSource { get; private set; }
    }
}
