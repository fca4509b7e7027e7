/*
 * Stores Panasonic camera settings under the PanasonicVideoXMLCfg root. These are a digital zoom
 * switch held as a 0/1 int behind a bool wrapper, a PTZ mode, and VIQS settings made of a stream
 * mask and an area rectangle.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.VideoXmlConfig
{
    [XmlRoot("PanasonicVideoXMLCfg")]
    public class PanasonicVideoXmlConfigVideoXmlConfig
    {
        #region public members
        public PanasonicVideoXmlConfigVideoXmlConfig()
        {
            DigitalZoomEnabled = true;
            PtzMode = 0;
            ViqsH264StreamMask = 0;
            ViqsAreaUpperLeftX = 0;
            ViqsAreaUpperLeftY = 0;
            // The default VIQS area runs from corner (0,0) to (128,128). The four coordinates are
            // independent ints, so a caller changing the area sets each corner value itself.
            ViqsAreaLowerRightX = 128;
            ViqsAreaLowerRightY = 128;
            ImageRotation = 0;
        }

        #endregion

        #region Serialization helpers and properties

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("DigitalZoom")]
        public int DigitalZoomEnabledSerializable { get; set; }
        [XmlIgnore]
        public bool DigitalZoomEnabled
        {
            get { return DigitalZoomEnabledSerializable != 0; }
            set { DigitalZoomEnabledSerializable = value ? 1 : 0; }
        }

        [XmlElement("PtzMode")]
        public uint PtzMode { get; set; }

        [XmlElement("VIQSH264StreamMask")]
        public int ViqsH264StreamMask { get; set; }
        [XmlElement("VIQSAreaUpperLeftX")]
        public int ViqsAreaUpperLeftX { get; set; }
        [XmlElement("VIQSAreaUpperLeftY")]
        public int ViqsAreaUpperLeftY { get; set; }
        [XmlElement("VIQSAreaLowerRightX")]
        public int ViqsAreaLowerRightX { get; set; }
        [XmlElement("VIQSAreaLowerRightY")]
        public int ViqsAreaLowerRightY { get; set; }

        /// <summary>
        /// ImageRotation is an int here, while the Panasonic caps type reports rotation support as
        /// a bool.
        /// </summary>
        [XmlElement("ImageRotation")]
        public int ImageRotation { get; set; }
        #endregion
    }
}
