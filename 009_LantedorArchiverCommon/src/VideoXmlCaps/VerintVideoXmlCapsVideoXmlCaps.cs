/*
 * Holds Verint capability data. The XML root element is SSVideoXmlCapsConfig, not the class name,
 * so documents must use that root to deserialize.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.VideoXmlCaps
{
    [XmlRoot("SSVideoXmlCapsConfig")]
    public class VerintVideoXmlCapsVideoXmlCaps
    {
        public VerintVideoXmlCapsVideoXmlCaps()
        {
            SupportedCompressionMode = 0;
            InputFilterSupported = false;
        }

        [XmlElement("CompressionModeSupp")]
        public uint SupportedCompressionMode { get; set; }

        [XmlElement("InputFilterSupp")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int InputFilterSupportedSerializable { get; set; }
        /// <summary>
        /// Reads any nonzero InputFilterSupp value as true and writes back 1 or 0.
        /// </summary>
        [XmlIgnore]
        public bool InputFilterSupported
        {
            get { return InputFilterSupportedSerializable != 0; }
            set { InputFilterSupportedSerializable = value ? 1 : 0; }
        }
    }
}
