using System;
using System.Xml.Serialization;
namespace Lantedor.Archiver.Common.UnitXmlConfig
{
    /// <summary>
    /// Class to serialize SSUnitXmlConfig configuration file
    /// </summary>
    [XmlRoot(ElementName = "SSUnitXmlConfigConfig")]
    public class SSUnitXmlConfigUnitXmlConfig
    {
        public SSUnitXmlConfigUnitXmlConfig()
        {
            // The sensor type defaults to 1. The documented values are 1, 3 and 5, but none of
            // them is enforced.
            SensorType = 1;
            WhiteBalance = 0;
        }

        /// <summary>
        /// Serializes and deserializes XML file having sensor type (1/3/5) - 1CCD - 3CCD - 5CCD
        /// </summary>
        [XmlElement(ElementName = "SensorType")]
        public UInt32 SensorType { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having white balance
        /// </summary>
        [XmlElement(ElementName = "WhiteBalance")]
        public int WhiteBalance { get; set; }
    }
}
