using System.ComponentModel;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.UnitXmlCaps
{
    /// <summary>
    /// Unit Xml Caps for GE
    /// </summary>
    [XmlRoot("GEUnitXmlCaps")]
    public class GEUnitXmlCapsUnitXmlCaps
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GEUnitXmlCapsUnitXmlCaps"/> class.
        /// </summary>
        public GEUnitXmlCapsUnitXmlCaps()
        {
            // The version strings start empty rather than null, so callers can compare or show
            // them without a null check.
            FpgaVersion = string.Empty;
            BootVersion = string.Empty;
            MpegVersion = string.Empty;
            // CodecType is a uint that defaults to 1; its meaning is defined outside this class
            // and it is not a flag.
            CodecType = 1;
            WebSupported = false;
            DecoderSupported = false;
            SpeedStreamSupported = false;
            // Zero counts are the defaults until a device reports its own.
            NumEncoderSupported = 0;
            NumIpCamSupported = 0;
            // DiskCapacity is an int, so the reported capacity must fit in 32 bits signed.
            DiskCapacity = 0;
        }

        #region Version XmlElement

        /// <summary>
        /// Gets or sets the fpga version.
        /// </summary>
        /// <value>The fpga version.</value>
        [XmlElement("FpgaVersion")]
        public string FpgaVersion { get; set; }

        /// <summary>
        /// Gets or sets the boot version.
        /// </summary>
        /// <value>The boot version.</value>
        [XmlElement("BootVersion")]
        public string BootVersion { get; set; }

        /// <summary>
        /// Gets or sets the MPEG version.
        /// </summary>
        /// <value>The MPEG version.</value>
        [XmlElement("MpegVersion")]
        public string MpegVersion { get; set; }

        #endregion

        #region Codec XmlElement

        /// <summary>
        /// Gets or sets the type of the codec.
        /// </summary>
        /// <value>The type of the codec.</value>
        [XmlElement("CodecType")]
        public uint CodecType { get; set; }

        #endregion

        #region Supported XmlElement

        /// <summary>
        /// Serializable Flag for WebSupported
        /// </summary>
        [XmlElement("WebSupported")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int WebSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Web supported].
        /// </summary>
        /// <value><c>true</c> if [Web supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool WebSupported
        {
            // Nonzero means supported; the setter stores exactly 1 or 0.
            get { return WebSupportedSerializable != 0; }
            set { WebSupportedSerializable = value ? 1 : 0; }
        }


        /// <summary>
        /// Serializable Flag for DecoderSupported
        /// </summary>
        [XmlElement("DecoderSupported")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int DecoderSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Decoder supported].
        /// </summary>
        /// <value><c>true</c> if [Decoder supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool DecoderSupported
        {
            get { return DecoderSupportedSerializable != 0; }
            set { DecoderSupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Seriailzable Flag for SpeedStreamSupported
        /// </summary>
        [XmlElement("SpeedStreamSupported")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int SpeedStreamSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [SpeedStream supported].
        /// </summary>
        /// <value><c>true</c> if [SpeedStream supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool SpeedStreamSupported
        {
            get { return SpeedStreamSupportedSerializable != 0; }
            set { SpeedStreamSupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets or sets the num encoder supported.
        /// </summary>
        /// <value>The num encoder supported.</value>
        [XmlElement("NumEncoderSupported")]
        public int NumEncoderSupported { get; set; }

        /// <summary>
        /// Gets or sets the num ip cam supported.
        /// </summary>
        /// <value>The num ip cam supported.</value>
        [XmlElement("NumIpCamSupported")]
        public int NumIpCamSupported { get; set; }

        #endregion

        #region Capacity Specification

        /// <summary>
        /// Gets or sets the capacity of the disk.
        /// </summary>
        /// <value>The capacity of the disk.</value>
        [XmlElement("DiskCapacity")]
        public int DiskCapacity { get; set; }

        #endregion
    }
}
