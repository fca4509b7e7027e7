/*
 * Records what a Sony camera supports, serialized under the SonyVideoXmlCaps root. Int elements
 * carry 0 or 1, and XmlIgnore bool wrappers read any nonzero value as true.
 * SonyVideoXmlConfigVideoXmlConfig.ApplyVideoPreset deserializes this type to choose a resolution.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.VideoXmlCaps
{
    [XmlRoot("SonyVideoXmlCaps")]
    public class SonyVideoXmlCapsVideoXmlCaps
    {
        /// <summary>
        /// Only two members get explicit defaults here. The tampering, VMF and WDR ints start at 0,
        /// so those flags read false until the XML sets them.
        /// </summary>
        public SonyVideoXmlCapsVideoXmlCaps()
        {
            SupportedResolutions = string.Empty;
            HasCoax = false;
        }

        /// <summary>
        /// Comma-separated list of integer resolution indexes. ApplyVideoPreset skips empty
        /// entries, so a trailing comma does no harm, but a non-numeric entry makes its int.Parse
        /// throw.
        /// </summary>
        [XmlElement("SuppRes")]
        public string SupportedResolutions { get; set; }

        [XmlElement("HasCoax")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int HasCoaxSerializable { get; set; }
        [XmlIgnore]
        public bool HasCoax
        {
            get { return HasCoaxSerializable != 0; }
            set { HasCoaxSerializable = value ? 1 : 0; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("TamperingSupported")]
        public int TamperingSupportedSerializable { get; set; }
        [XmlIgnore]
        public bool TamperingSupported
        {
            get { return TamperingSupportedSerializable != 0; }
            set { TamperingSupportedSerializable = value ? 1 : 0; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("VmfSupported")]
        public int VmfSupportedSerializable { get; set; }
        [XmlIgnore]
        public bool VmfSupported
        {
            get { return VmfSupportedSerializable != 0; }
            set { VmfSupportedSerializable = value ? 1 : 0; }
        }

        [XmlElement("WdrSupported")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int WdrSupportedSerializable { get; set; }
        [XmlIgnore]
        public bool WdrSupported
        {
            get { return WdrSupportedSerializable != 0; }
            set { WdrSupportedSerializable = value ? 1 : 0; }
        }
    }
}
