using System.ComponentModel;
using System.Xml.Serialization;
namespace Lantedor.Archiver.Common.UnitXmlConfig
{
    /// <summary>
    /// Class to serialize PelcoUnitXmlConfig configuration file
    /// </summary>
    [XmlRoot("PelcoUnitXmlConfig")]
    public class PelcoUnitXmlConfigUnitXmlConfig
    {
        public PelcoUnitXmlConfigUnitXmlConfig()
        {
            // A protocol version that is missing deserializes as the enum member with value 0.
            ProtocolVersionSerialization = 0;
        }

        /// <summary>
        /// Serializes and deserializes XML file having the protocol version
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("ProtocolVersion")]
        public int ProtocolVersionSerialization { get; set; }

        /// <summary>
        /// Gets or sets the protocol version running on the unit.
        /// </summary>
        [XmlIgnore]
        public EProtocolVersion ProtocolVersion
        {
            // The cast does not check the stored int, so an unknown version number passes through
            // as it is.
            get { return (EProtocolVersion)ProtocolVersionSerialization; }
            set { ProtocolVersionSerialization = (int)value; }
        }
    }
}
