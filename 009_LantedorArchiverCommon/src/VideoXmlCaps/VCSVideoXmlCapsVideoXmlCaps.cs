/*
 * Carries capability data for VCS encoders under the VCSVideoXmlCaps root. It holds an identifier
 * and a supported video type string for each of three coders, per-stream resolution values, list
 * strings and two flags. The flags follow the pattern used across these types: an int element
 * holding 0 or 1 behind an XmlIgnore bool wrapper. Strings default to empty rather than null, so
 * an element missing from the XML leaves an empty string for callers to split or compare.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.VideoXmlCaps
{
    [XmlRoot("VCSVideoXmlCaps")]
    public class VCSVideoXmlCapsVideoXmlCaps
    {
        #region Serialization helpers and properties

        [XmlElement("BaseOpModesList")]
        public string BaseOpModesList { get; set; }

        [XmlElement("Coder1BoschId")]
        public uint Coder1BoschId { get; set; }

        [XmlElement("Coder1SupportedVidType")]
        public string Coder1SupportedVidType { get; set; }

        [XmlElement("Coder2BoschId")]
        public uint Coder2BoschId { get; set; }

        [XmlElement("Coder2SupportedVidType")]
        public string Coder2SupportedVidType { get; set; }

        [XmlElement("Coder3BoschId")]
        public uint Coder3BoschId { get; set; }

        [XmlElement("Coder3SupportedVidType")]
        public string Coder3SupportedVidType { get; set; }

        /// <summary>
        /// This flag defaults to true in the constructor, so XML lacking the
        /// ForceMjpegToSecondStream element still reports it set.
        /// </summary>
        [XmlIgnore]
        public bool ForceMjpegToSecondStream
        {
            get { return ForceMjpegToSecondStreamSerializable != 0; }
            set { ForceMjpegToSecondStreamSerializable = value ? 1 : 0; }
        }
        [XmlElement("ForceMjpegToSecondStream")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ForceMjpegToSecondStreamSerializable { get; set; }

        [XmlIgnore]
        public bool IsPtzOverCoaxSupported
        {
            get { return IsPtzOverCoaxSupportedSerializable != 0; }
            set { IsPtzOverCoaxSupportedSerializable = value ? 1 : 0; }
        }
        /// <summary>
        /// The XML element name PoCS differs from the property name; renaming either side breaks
        /// round-tripping with existing documents.
        /// </summary>
        [XmlElement("PoCS")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int IsPtzOverCoaxSupportedSerializable { get; set; }

        /// <summary>
        /// Stored as raw uint values; this type applies no interpretation to them.
        /// </summary>
        [XmlElement("Stream1Resolutions")]
        public uint Stream1Resolutions { get; set; }

        [XmlElement("Stream2Resolutions")]
        public uint Stream2Resolutions { get; set; }

        [XmlElement("VideoInputFormatExList")]
        public string VideoInputFormatExList { get; set; }

        #endregion
        public VCSVideoXmlCapsVideoXmlCaps()
        {
            Coder1SupportedVidType = string.Empty;
            Coder2SupportedVidType = string.Empty;
            Coder3SupportedVidType = string.Empty;
            Coder1BoschId = 0;
            Coder2BoschId = 0;
            Coder3BoschId = 0;
            ForceMjpegToSecondStream = true;
            BaseOpModesList = string.Empty;
            Stream1Resolutions = 0;
            Stream2Resolutions = 0;
            VideoInputFormatExList = string.Empty;
            IsPtzOverCoaxSupported = false;
        }


    }
}
