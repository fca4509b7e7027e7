/*
 * Describes which optional features a Panasonic camera reports, read from or written to XML whose
 * root element is PanasonicVideoXmlCaps. Most feature flags are kept twice: an int property bound
 * to the XML element, and an XmlIgnore bool wrapper that callers use. The XML therefore carries 0
 * or 1 while callers see true or false. The constructor clears the main flags through those
 * wrappers, which leaves their backing ints at 0.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.VideoXmlCaps
{
    [XmlRoot("PanasonicVideoXmlCaps")]
    public class PanasonicVideoXmlCapsVideoXmlCaps
    {
        #region public members

        /// <summary>
        ///  Initializes a new instance of the <see cref="PanasonicVideoXmlCapsVideoXmlCaps"/> class.
        /// </summary>
        public PanasonicVideoXmlCapsVideoXmlCaps()
        {
            DigitalZoomSupported = false;
            PtzModeSupported = false;
            ViqsSupported = false;
            ImageRotationSupported = false;
        }

        #endregion

        #region Serialization helpers and properties

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("DigitalZoom")]
        public int DigitalZoomSupportedSerializable { get; set; }
        /// <summary>
        /// Any nonzero element value, such as 2, reads as true; writing through the wrapper always
        /// stores 1 or 0.
        /// </summary>
        [XmlIgnore]
        public bool DigitalZoomSupported
        {
            get { return DigitalZoomSupportedSerializable != 0; }
            set { DigitalZoomSupportedSerializable = value ? 1 : 0; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("PTZMode")]
        public int PtzModeSupportedSerializable { get; set; }
        [XmlIgnore]
        public bool PtzModeSupported
        {
            get { return PtzModeSupportedSerializable != 0; }
            set { PtzModeSupportedSerializable = value ? 1 : 0; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("VIQS")]
        public int ViqsSupportedSerializable { get; set; }

        [XmlElement("VIQSStream2")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ViqsSupportedOnStream2Serializable { get; set; }

        [XmlIgnore]
        public bool ViqsSupported
        {
            get { return ViqsSupportedSerializable != 0; }
            set { ViqsSupportedSerializable = value ? 1 : 0; }
        }

        [XmlIgnore]
        public bool ViqsSupportedOnStream2
        {
            get { return ViqsSupportedOnStream2Serializable != 0; }
            set { ViqsSupportedOnStream2Serializable = value ? 1 : 0; }
        }

        /// <summary>
        /// The VIQS window limits are plain ints with no default set here, so they stay 0 when the
        /// element is absent.
        /// </summary>
        [XmlElement("VIQSWindowXMax")]
        public int ViqsWindowXMax { get; set; }

        [XmlElement("VIQSWindowYMax")]
        public int ViqsWindowYMax { get; set; }

        /// <summary>
        /// Unlike the other flags, this is a plain bool element, so the serializer writes it as
        /// true or false rather than 1 or 0.
        /// </summary>
        [XmlElement("ImageRotation")]
        public bool ImageRotationSupported { get; set; }
        #endregion
    }
}
