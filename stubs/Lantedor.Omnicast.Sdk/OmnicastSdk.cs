// Stand-in (device): the vendor video SDK of one version; creates its ActiveX controls as plain objects.
using System;

namespace Lantedor.Omnicast.Sdk
{
    public class OmnicastSdk
    {
        public OmnicastSdk(string version)
        {
            Version = version;
        }

        public string Version { get; private set; }

        public T CreateObject<T>() where T : new()
        {
            return new T();
        }
    }
}
