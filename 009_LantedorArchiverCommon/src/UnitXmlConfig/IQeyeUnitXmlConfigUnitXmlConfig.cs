using System;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.UnitXmlConfig
{
    /// <summary>
    /// XML configuration for IQeye cameras
    /// </summary>
    [XmlRoot("IQeyeUnitXmlConfig")]
    public class IQeyeUnitXmlConfigUnitXmlConfig
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public IQeyeUnitXmlConfigUnitXmlConfig()
        {
            // When the Vcams element is missing, the count of detected cameras reads as 0.
            NumberOfVcams = 0;
        }

        /// <summary>
        /// Serializes and deserializes XML file for the number of cameras detected
        /// </summary>
        [XmlElement("Vcams")]
        public UInt32 NumberOfVcams { get; set; }
    }
}
