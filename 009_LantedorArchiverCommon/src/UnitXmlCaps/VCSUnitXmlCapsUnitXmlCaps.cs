using System.Xml.Serialization;
using System.ComponentModel;
namespace Lantedor.Archiver.Common.UnitXmlCaps
{
    /// <summary>
    /// Class to serialize VCSUnitXmlCaps configuration file
    /// </summary>
    [XmlRoot(ElementName = "VCSUnitXmlCapsConfig")]
    public class VCSUnitXmlCapsUnitXmlCaps
    {
        /// <summary>
        /// Constructor, initialize member variables
        /// </summary>
        public VCSUnitXmlCapsUnitXmlCaps()
        {
            // XmlSerializer calls this constructor before reading, so any element absent from the
            // file keeps the value set here.
            HaveMultiCodec = false;
            SupportStorage = false;
            SupportQuad = false;
            SupportQuad02 = false;
            SupportQuad03 = false;
            SupportQuad04 = false;
            // The four layout masks are chained in one assignment, so each one starts at 1.
            SupportedLayouts01 =
            SupportedLayouts02 =
            SupportedLayouts03 =
            SupportedLayouts04 = 1;
        }

        #region Serialize to XmlElement
        /// <summary>
        /// Serializes and deserializes XML file having HaveMultiCodec value (needed because HaveMultiCodec is boolean, we need int for serialization)
        /// </summary>
        [XmlElement(ElementName = "HaveMultiCodec")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int HaveMultiCodecSerializable { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having HaveMultiCodec value (needed because HaveMultiCodec is boolean, we need int for serialization)
        /// </summary>
        [XmlIgnore()]
        public bool HaveMultiCodec
        {
            // Any nonzero integer in the file reads as true, so 2 or -1 count as enabled. Writing
            // the flag back always stores 1.
            get { return HaveMultiCodecSerializable != 0; }
            set
            {
                // The flag is stored only in the int property, and that int is what is written as
                // the HaveMultiCodec element.
                HaveMultiCodecSerializable = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Serializes and deserializes XML file having SupportStorage value (needed because SupportStorage is boolean, we need int for serialization)
        /// </summary>
        [XmlElement(ElementName = "SupportStorage")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int SupportStorageSerializable { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having SupportStorage value (needed because SupportStorage is boolean, we need int for serialization)
        /// </summary>
        [XmlIgnore()]
        public bool SupportStorage
        {
            // The same rule applies here: a nonzero value reads as true, and setting the flag
            // normalizes it to 1 or 0.
            get { return SupportStorageSerializable != 0; }
            set
            {
                SupportStorageSerializable = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Serializes and deserializes XML file having SupportQuad value (needed because SupportQuad is boolean, we need int for serialization)
        /// </summary>
        [XmlElement(ElementName = "SupportQuad")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int SupportQuadSerializable { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having SupportQuad value (needed because SupportQuad is boolean, we need int for serialization)
        /// </summary>
        [XmlIgnore()]
        public bool SupportQuad
        {
            // SupportQuad and the numbered SupportQuad02..04 flags are separate elements, and each
            // is read and written independently.
            get { return SupportQuadSerializable != 0; }
            set
            {
                SupportQuadSerializable = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Serializes and deserializes XML file having SupportQuad02 value (needed because SupportQuad02 is boolean, we need int for serialization)
        /// </summary>
        [XmlElement(ElementName = "SupportQuad02")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int SupportQuad02Serializable { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having SupportQuad02 value (needed because SupportQuad02 is boolean, we need int for serialization)
        /// </summary>
        [XmlIgnore()]
        public bool SupportQuad02
        {
            get { return SupportQuad02Serializable != 0; }
            set
            {
                SupportQuad02Serializable = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Serializes and deserializes XML file having SupportQuad03 value (needed because SupportQuad03 is boolean, we need int for serialization)
        /// </summary>
        [XmlElement(ElementName = "SupportQuad03")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int SupportQuad03Serializable { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having SupportQuad03 value (needed because SupportQuad03 is boolean, we need int for serialization)
        /// </summary>
        [XmlIgnore()]
        public bool SupportQuad03
        {
            get { return SupportQuad03Serializable != 0; }
            set
            {
                SupportQuad03Serializable = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Serializes and deserializes XML file having SupportQuad04 value (needed because SupportQuad04 is boolean, we need int for serialization)
        /// </summary>
        [XmlElement(ElementName = "SupportQuad04")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int SupportQuad04Serializable { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having SupportQuad04 value (needed because SupportQuad04 is boolean, we need int for serialization)
        /// </summary>
        [XmlIgnore()]
        public bool SupportQuad04
        {
            // The setter writes 1 or 0 into SupportQuad04Serializable, which is the value that
            // goes into the file.
            get { return SupportQuad04Serializable != 0; }
            set
            {
                SupportQuad04Serializable = value ? 1 : 0;
            }
        }
        /// <summary>
        /// Serializes and deserializes XML file having SupportedLayouts01 value
        /// </summary>
        [XmlElement(ElementName = "SupportedLayouts01")]
        public int SupportedLayouts01 { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having SupportedLayouts02 value
        /// </summary>
        [XmlElement(ElementName = "SupportedLayouts02")]
        public int SupportedLayouts02 { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having SupportedLayouts03 value
        /// </summary>
        [XmlElement(ElementName = "SupportedLayouts03")]
        public int SupportedLayouts03 { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having SupportedLayouts04 value
        /// </summary>
        [XmlElement(ElementName = "SupportedLayouts04")]
        public int SupportedLayouts04 { get; set; }
        #endregion
    }
}
