/*
 * Plain settable record pairing a media extension type with its client implementation type,
 * service id and hosting capability.
 */
using System;
using Lantedor.Sdk.BridgeGenerator.Attributes;
using Lantedor.Sdk.Media.Extension.Common;

namespace Lantedor.Sdk.Media.Extension.Contract
{
    [DontBridge]
    public class ExtensionMapping
    {
        public Type ClientImplementation { get; set; }
        public HostingCapabilities HostingCapability { get; set; }
        public Type MediaExtensionType { get; set; }
        public string ServiceId { get; set; }
    }
}
