using System.ComponentModel;
using System.Xml.Serialization;
using Lantedor.Archiver.Common.VideoStreamXmlCaps;
namespace Lantedor.Archiver.Common.UnitXmlConfig
{
    /// <summary>
    /// Class to serialize SonyUnitXmlConfig configuration file
    /// </summary>
    [XmlRoot("SonyUnitXmlConfigConfig")]
    public class SonyUnitXmlConfigUnitXmlConfig
    {
        public SonyUnitXmlConfigUnitXmlConfig()
        {
            // These defaults are used for any element missing from the file. The codec slots
            // default to H264, then MJPEG, then None.
            ActiveEncoders = SonyEncoders.MPEG4;
            ProtocolVersion = SonyProtocolVersion.VersionUnknown;
            // NbImgCodec is stored separately from the codec slots and is not checked against how
            // many slots are set.
            NbImgCodec = 2;
            Codecs1 = SonyCodecs.H264;
            Codecs2 = SonyCodecs.MJPEG;
            Codecs3 = SonyCodecs.None;
            TamperingSupported = false;
            VmfSupported = false;
        }

        /// <summary>
        /// Serializes and deserializes XML file having the active encoders
        /// </summary>
        [XmlElement("ActiveEncoders")]
        public uint ActiveEncodersSerialized { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having the protocol version
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("ProtocolVersion")]
        public int ProtocolVersionSerialized { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having the number of image codecs
        /// </summary>
        [XmlElement("NbImgCodec")]
        public int NbImgCodec { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having the first codec
        /// </summary>
        [XmlElement("Codecs1")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Codecs1Serialized { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having the second codec
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("Codecs2")]
        public int Codecs2Serialized { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having the third codec
        /// </summary>
        [XmlElement("Codecs3")]
        public int Codecs3Serialized { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having tampering support information
        /// </summary>
        [XmlElement("TamperingSupported")]
        public bool TamperingSupported { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file having VMF support information
        /// </summary>
        [XmlElement("VmfSupported")]
        public bool VmfSupported { get; set; }

        /// <summary>
        /// Gets or sets the first codec.
        /// </summary>
        [XmlIgnore]
        public SonyCodecs Codecs1
        {
            // The int cast does not validate, so an unknown value comes back as an unnamed
            // SonyCodecs.
            get { return (SonyCodecs)Codecs1Serialized; }
            set { Codecs1Serialized = (int)value; }
        }

        /// <summary>
        /// Gets or sets the second codec.
        /// </summary>
        [XmlIgnore]
        public SonyCodecs Codecs2
        {
            get { return (SonyCodecs)Codecs2Serialized; }
            set { Codecs2Serialized = (int)value; }

        }

        /// <summary>
        /// Gets or sets the third codec.
        /// </summary>
        [XmlIgnore]
        public SonyCodecs Codecs3
        {
            get { return (SonyCodecs)Codecs3Serialized; }
            set { Codecs3Serialized = (int)value; }

        }

        /// <summary>
        /// Gets or sets the protocol version running on device server.
        /// </summary>
        [XmlIgnore]
        public SonyProtocolVersion ProtocolVersion
        {
            get { return (SonyProtocolVersion)ProtocolVersionSerialized; }
            set { ProtocolVersionSerialized = (int)value; }

        }

        /// <summary>
        /// Gets or sets the active encoders.
        /// </summary>
        [XmlIgnore]
        public SonyEncoders ActiveEncoders
        {
            // The value goes through int on both reads and writes, so flag values above
            // int.MaxValue wrap in the cast.
            get { return (SonyEncoders)(int)ActiveEncodersSerialized; }
            set { ActiveEncodersSerialized = (uint)(int)value; }
        }
    }
}
