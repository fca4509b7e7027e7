using System.ComponentModel;
using System.Xml.Serialization;
using Lantedor.Archiver.Common.Enums;

namespace Lantedor.Archiver.Common.CompressionConfig
{
    /// <summary>
    /// Compression config for MPEG4 Vivotek encoder
    /// </summary>
    [XmlRoot("VivoMp4")]
    public class VivotekMPEG4CompressionConfig : VideoCompressionBaseXml
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VivotekMPEG4CompressionConfig"/> class.
        /// </summary>
        public VivotekMPEG4CompressionConfig()
        {
            ResolutionX = 352;
            ResolutionY = 240;
            // PAL size is 0x0 here as well.
            ResolutionXPal = 0;
            ResolutionYPal = 0;
            IsImageCropped = false;
            OmnicastValue = 17;
            BitRate = 384; // in Kbps
            FrameRate = 30; // In frame per second
            ImageQuality = 3;
            KeyframeInterval = 4; // In Second.
            // Constant is stored as BrtCtrl = 1; this class has no boolean BitrateControl, only
            // this enum view of the same element.
            BitRateMode = BitRateMode.Constant;
        }
        /// <summary>
        /// Gets or sets the bit rate. DRV attribute is BitR
        /// </summary>
        /// <value>The bit rate.</value>
        [XmlElement("Brt")]
        public int BitRate { get; set; }
        /// <summary>
        /// Gets or sets the frame rate. DRV attribute is FrmR
        /// </summary>
        /// <value>The frame rate.</value>
        [XmlElement("Frt")]
        public int FrameRate { get; set; }
        /// <summary>
        /// Gets or sets the image quality. DRV attribute is Pick
        /// </summary>
        /// <value>The image quality.</value>
        [XmlElement("Qtz")]
        public int ImageQuality { get; set; }
        /// <summary>
        /// Gets or sets the keyframe interval. DRV attribute is KeyI
        /// </summary>
        /// <value>The keyframe interval.</value>
        [XmlElement("KeyInt")]
        public int KeyframeInterval { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether bitrate control is enabled.
        /// </summary>
        /// <value><c>true</c> if bitrate control is enabled; otherwise, <c>false</c>.</value>
        [XmlElement("BrtCtrl")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int BitrateControlSerialized { get; set; }

        /// <summary>
        /// Gets or sets the bit rate mode.
        /// </summary>
        /// <value>The <see cref="BitRateMode"/>.</value>
        [XmlIgnore]
        public BitRateMode BitRateMode
        {
            get
            {
                // A stored 0 means Variable and every nonzero value means Constant, so unknown
                // stored values read as Constant.
                if (BitrateControlSerialized == 0)
                    return BitRateMode.Variable;
                return BitRateMode.Constant;
            }
            // Only Constant writes 1; any other enum value, including one outside the defined set,
            // writes 0.
            set { BitrateControlSerialized = value == BitRateMode.Constant ? 1 : 0; }
        }
    }
}
