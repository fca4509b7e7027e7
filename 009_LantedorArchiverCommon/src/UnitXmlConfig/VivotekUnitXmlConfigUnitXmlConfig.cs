using System;
using System.Xml.Serialization;
namespace Lantedor.Archiver.Common.UnitXmlConfig
{
    /// <summary>
    /// Class to serialize VivotekUnitXmlConfig configuration file
    /// </summary>
    [XmlRoot(ElementName = "VivotekUnitXmlConfigConfig")]
    public class VivotekUnitXmlConfigUnitXmlConfig
    {
        public VivotekUnitXmlConfigUnitXmlConfig()
        {
            // When the file omits ActiveEncoders, it defaults to 1.
            ActiveEncoders = 1;
        }

        /// <summary>
        /// Serializes and deserializes XML file for the active encoders
        /// </summary>
        [XmlElement("ActiveEncoders")]
        public UInt32 ActiveEncoders { get; set; }
    }
}
