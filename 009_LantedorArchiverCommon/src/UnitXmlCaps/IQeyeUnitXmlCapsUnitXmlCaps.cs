using System.ComponentModel;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.UnitXmlCaps
{
    /// <summary>
    /// Unit Xml Caps for IQeye
    /// </summary>
    [XmlRoot("IQeyeUnitXmlCaps")]
    public class IQeyeUnitXmlCapsUnitXmlCaps
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IQeyeUnitXmlCapsUnitXmlCaps"/> class.
        /// </summary>
        public IQeyeUnitXmlCapsUnitXmlCaps()
        {
            // Serialized under the lowercase name "vcams"; XML element names are case sensitive,
            // so the case must be kept.
            VcamsSupported = false;
        }

        /// <summary>
        /// Serializable flag for Vcams supported
        /// </summary>
        [XmlElement("vcams")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int VcamsSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Vcams supported].
        /// </summary>
        /// <value><c>true</c> if [Vcams supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool VcamsSupported
        {
            // Nonzero reads as true, and writes store 1 or 0.
            get { return VcamsSupportedSerializable != 0; }
            set { VcamsSupportedSerializable = value ? 1 : 0; }
        }
    }
}
