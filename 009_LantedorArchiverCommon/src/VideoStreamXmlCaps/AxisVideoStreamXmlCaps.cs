using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace Lantedor.Archiver.Common.VideoStreamXmlCaps
{
    /// <summary>
    /// Class to serialize AxisVideoStreamXmlCaps configuration file
    /// </summary>
    [XmlRoot("AxisVideoStreamXmlCaps")]
    public class AxisVideoStreamXmlCaps
    {
        /// <summary>
        /// Constant bitrate defaults to supported, and the MPEG4 capabilities default to
        /// unsupported.
        /// </summary>
        public AxisVideoStreamXmlCaps()
        {
            Mpeg4ProfileLevelSupported = false;
            Mpeg4VotSupported = false;
            // The palette and H264 profile lists start as empty strings and are not parsed here.
            PaletteList = string.Empty;
            H264Profiles = string.Empty;
            ConstantBitrateSupported = true;
        }

        /// <summary>
        /// This is the int form written to the Mp4PL element, and any nonzero value reads as
        /// supported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("Mp4PL")]
        public int Mpeg4ProfileLevelSupportedSerialization { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file to know if unit support MPEG4 Profile/Level
        /// </summary>
        [XmlIgnore()]
        public bool Mpeg4ProfileLevelSupported
        {
            get { return Mpeg4ProfileLevelSupportedSerialization != 0; }
            set { Mpeg4ProfileLevelSupportedSerialization = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializes and deserializes XML file to know if unit support H264 Profiles
        /// </summary>
        [XmlElement("H264Profiles")]
        public string H264Profiles { get; set; }

        /// <summary>
        /// This is the int form written to the Mp4VOT element, and any nonzero value reads as
        /// supported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("Mp4VOT")]
        public int Mpeg4VotSupportedSerialization { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file to know if unit support MPEG4 VOT
        /// </summary>
        [XmlIgnore()]
        public bool Mpeg4VotSupported
        {
            get { return Mpeg4VotSupportedSerialization != 0; }
            set { Mpeg4VotSupportedSerialization = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializes and deserializes XML file for image palette
        /// </summary>
        [XmlElement("PalList")]
        public string PaletteList { get; set; }

        /// <summary>
        /// Serialization and deserialization for ConstantBitrateSupported (Boolean can't be serialize..  )
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("ConstRateSup")]
        public int ConstantBitrateSupportedSerialization { get; set; }

        /// <summary>
        /// Gets/sets ConstantRate settings : Supported (1) or Not Supported (0)
        /// </summary>
        [XmlIgnore()]
        public bool ConstantBitrateSupported
        {
            // Because the default is true, only an explicit 0 in ConstRateSup marks constant
            // bitrate as unsupported.
            get { return ConstantBitrateSupportedSerialization != 0; }
            set { ConstantBitrateSupportedSerialization = value ? 1 : 0; }
        }
    }
}
