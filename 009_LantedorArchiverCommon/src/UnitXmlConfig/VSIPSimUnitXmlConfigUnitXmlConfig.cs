using System;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.UnitXmlConfig
{
    /// <summary>
    /// Class to serialize VSIP Sim unit configuration file
    /// </summary>
    [XmlRoot(ElementName = "VSIPSimUnitXMLConfigConfig")]
    public class VSIPSimUnitXmlConfigUnitXmlConfig
    {

        #region Constructors

        public VSIPSimUnitXmlConfigUnitXmlConfig()
        {
            // The counts start at 0 and the file name starts empty, not null, so serialization
            // writes an empty element.
            EncoderPerUnit = 0;
            InputPerUnit = 0;
            OutputPerUnit = 0;
            SerialPerUnit = 0;
            VideoFileName = string.Empty;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Serializes and deserializes XML file having Encoder per unit
        /// </summary>
        [XmlElement(ElementName = "EncoderPerUnit")]
        public UInt32 EncoderPerUnit { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having Inputs per unit
        /// </summary>
        [XmlElement(ElementName = "InputPerUnit")]
        public UInt32 InputPerUnit { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having Outputs per unit
        /// </summary>
        [XmlElement(ElementName = "OutputPerUnit")]
        public UInt32 OutputPerUnit { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having Serial per unit
        /// </summary>
        [XmlElement(ElementName = "SerialPerUnit")]
        public UInt32 SerialPerUnit { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having video file name
        /// </summary>
        [XmlElement(ElementName = "VideoFileName")]
        public string VideoFileName { get; set; }
        #endregion
    }
}
