using System;
using System.Xml.Serialization;
namespace Lantedor.Archiver.Common.UnitXmlConfig
{
    /// <summary>
    /// Class to serialize SimUnitXmlConfig configuration file
    /// </summary>
    [XmlRoot(ElementName = "SimUnitXMLConfigConfig")]
    public class SimUnitXmlConfigUnitXmlConfig
    {
        public SimUnitXmlConfigUnitXmlConfig()
        {
            // All counts default to 0, so a file without these elements describes a unit with no
            // channels.
            EncoderPerUnit = 0;
            DecoderPerUnit = 0;
            InputPerUnit = 0;
            OutputPerUnit = 0;
            SerialPerUnit = 0;
            AudioEncoderPerUnit = 0;
            AudioDecoderPerUnit = 0;
            // The default unit type is 6. A file that omits UnitType keeps that value.
            UnitType = 6;
        }

        #region Serialize to XmlElement

        /// <summary>
        /// Serializes and deserializes XML file having Encoder per unit
        /// </summary>
        [XmlElement(ElementName = "EncoderPerUnit")]
        public UInt32 EncoderPerUnit { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having Decoder per unit
        /// </summary>
        [XmlElement(ElementName = "DecoderPerUnit")]
        public UInt32 DecoderPerUnit { get; set; }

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
        /// Serializes and deserializes XML file having Audio encoder per unit
        /// </summary>
        [XmlElement(ElementName = "AudioEncoderPerUnit")]
        public UInt32 AudioEncoderPerUnit { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having Audio decoder per unit
        /// </summary>
        [XmlElement(ElementName = "AudioDecoderPerUnit")]
        public UInt32 AudioDecoderPerUnit { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having Unit type
        /// </summary>
        [XmlElement(ElementName = "UnitType")]
        public UInt32 UnitType { get; set; }
        #endregion
    }
}
