using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    /// <summary>
    /// User data as cached by the proxy. A new user starts at the weakest priority (254) with no
    /// overrides.
    /// </summary>
    [DataContract]
    public class ProxyBufferUser
    {
        /// <summary>
        /// Default prio is the lowest possible.
        /// </summary>
        public ProxyBufferUser()
        {
            PtzPriority = Constants.LowestPriority;
            PtzPrioritiesOverride = new Dictionary<Guid, byte>();
        }

        /// <summary>
        /// User Id
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Specifies the user administration status
        /// </summary>
        [DataMember]
        public bool IsAdministrator { get; set; }

        /// <summary>
        /// User Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Positives permission on entity overriding the PtzPriority.
        ///  Will super seed the default PtzPriority for no other reasons than ObjectPrivilegeManager.GetCurrentUserPtzPriority return the highest priority that the user has.
        /// </summary>
        [DataMember]
        public Dictionary<Guid, byte> PtzPrioritiesOverride { get; set; }

        /// <summary>
        /// Default user PTZ priority
        /// </summary>
        [DataMember]
        public byte PtzPriority { get; set; }

        //key       = the entity id.
        //inside    = (first key)privilege id / (second key)privileged entity id
        public readonly Dictionary<Guid, Dictionary<Guid, bool>> Privileges = new Dictionary<Guid, Dictionary<Guid, bool>>();

        /// <summary>
        /// Get a string with all the information.
        /// </summary>
        /// <returns> All the information stored regarding a proxy buffer user instance</returns>
        public override string ToString()
        {
            string result = "Name = " + Name + "\r\n" +
                       $"UserId = {Id}\r\n" +
                       $"IsAdministrator = {IsAdministrator}\r\n" +
                       $"PtzPriority = {PtzPriority}\r\n";

            // Add the priorities override if they exist.
            if (PtzPrioritiesOverride.Any())
            {
                // One line per override, in dictionary order, for example "  Prio: 3
                // CamId:<guid>".
                result += "PtzPrioritiesOverride:\r\n" + string.Join("\r\n", PtzPrioritiesOverride.Select(x => $"  Prio: {x.Value} CamId:{x.Key}"));
                result += "\r\n";
            }

            return result;
        }
    }
}
