using System;
using System.Runtime.Serialization;

using MediaCapabilities = Lantedor.Media.Capabilities;

namespace Lantedor.Sdk.Media.Extension.Common
{
    /// <summary>
    /// Indicates where an extension can be hosted.
    /// </summary>
    [Flags]
    [DataContract]
    public enum HostingCapabilities
    {
        /// <summary>
        /// The extension can be hosted client side.
        /// </summary>
        [EnumerationConverter(MediaCapabilities.HostingCapabilities.Locally)]
        Locally = 1,

        /// <summary>
        /// The extension can be hosted remotely.
        /// </summary>
        [EnumerationConverter(MediaCapabilities.HostingCapabilities.Remotely)]
        Remotely = 2,

        /// <summary>
        /// All hosting modes.
        /// </summary>
        [EnumerationConverter(MediaCapabilities.HostingCapabilities.All)]
        All = 4095,
    }
}
