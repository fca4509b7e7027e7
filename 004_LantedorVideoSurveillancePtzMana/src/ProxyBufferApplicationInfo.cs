using System;
using System.Runtime.Serialization;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    /// <summary>
    /// Application information proxy buffer.
    /// </summary>
    [DataContract]
    public class ProxyBufferApplicationInfo
    {
        /// <summary>
        /// Machine name.
        /// </summary>
        [DataMember]
        public string MachineName { get; private set; }

        /// <summary>
        /// Application type.
        /// </summary>
        [DataMember]
        public ApplicationType Type { get; private set; }

        /// <summary>
        /// Application version.
        /// </summary>
        [DataMember]
        public string Version { get; private set; }

        /// <summary>
        /// Create an application buffer information.
        /// </summary>
        /// <param name="type">Type of application.</param>
        /// <param name="version">Version of the application.</param>
        /// <param name="machineName">Machine name of the application.</param>
        public ProxyBufferApplicationInfo(ApplicationType type, string version, string machineName)
        {
            // No argument is validated, so null version or machine name strings pass through
            // unchanged.
            Type = type;
            Version = version;
            MachineName = machineName;
        }
    }
}
