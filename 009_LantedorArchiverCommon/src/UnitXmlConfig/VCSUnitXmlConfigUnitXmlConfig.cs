using System;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.UnitXmlConfig
{
    /// <summary>
    /// Class to serialize VCSUnitXmlConfig configuration file
    /// </summary>
    [XmlRoot(ElementName = "VCSUnitXmlConfigConfig")]
    public class VCSUnitXmlConfigUnitXmlConfig
    {
        // Default constructor
        public VCSUnitXmlConfigUnitXmlConfig()
        {
            // Each of the four layout slots defaults to 1, matching the SupportedLayouts defaults
            // in the caps class.
            WindowLayout = 1;
            WindowLayout02 = 1;
            WindowLayout03 = 1;
            WindowLayout04 = 1;
        }

        #region properties
        /// <summary>
        /// Serializes and deserializes XML file having (current) WindowLayout value
        /// </summary> 
        [XmlElement(ElementName = "WindowLayout")]
        public UInt32 WindowLayout { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having (current) WindowLayout value
        /// </summary>            
        [XmlElement(ElementName = "WindowLayout02")]
        public UInt32 WindowLayout02 { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having (current) WindowLayout value
        /// </summary>            
        [XmlElement(ElementName = "WindowLayout03")]
        public UInt32 WindowLayout03 { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having (current) WindowLayout value
        /// </summary>            
        [XmlElement(ElementName = "WindowLayout04")]
        public UInt32 WindowLayout04 { get; set; }
        #endregion
    }
}
