using System.ComponentModel;
using System.Xml.Serialization;
using Lantedor.Archiver.Common.Enums;

namespace Lantedor.Archiver.Common.CompressionConfig
{
    /// <summary>
    /// Compression config for H264 Verint encoder
    /// </summary>
    [XmlRoot("SSH264")]
    public class VerintH264CompressionConfig : VideoCompressionBaseXml
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VerintH264CompressionConfig"/> class.
        /// </summary>
        public VerintH264CompressionConfig()
        {
            // NTSC defaults come first (352x240) and the PAL pair follows (352x288); both are kept
            // so either video standard has a size without another lookup.
            ResolutionX = 352;
            ResolutionY = 240;
            ResolutionXPal = 352;
            ResolutionYPal = 288;
            IsImageCropped = false;
            // OmnicastValue is set as a plain number and is not read in this class; keep it at 2
            // unless the code that reads it is changed too.
            OmnicastValue = 2;
            BitRate = 600; // in Kbps
            FrameRate = 30; // In frame per second
            ImageQuality = 8;
            InputFilterMode = InputFilterMode.Medium;
            // Four units between key frames, read in seconds because KeyFrameIntervalMesure is set
            // to Seconds at the end of this constructor.
            KeyframeInterval = 4;
            BitrateControl = false;
            CompressionMode = VerintCompressionMode.Sm4;
            // This setter writes 0 to KeyframeIntervalFrameSerialized, so the element serialized
            // as "KeyIntFr" starts at 0.
            KeyFrameIntervalMesure = KeyFrameIntervalMesure.Seconds;
        }

        /// <summary>
        /// Gets or sets the bit rate.
        /// </summary>
        /// <value>The bit rate.</value>
        [XmlElement("Brt")]
        public int BitRate { get; set; }

        /// <summary>
        /// Gets or sets the frame rate.
        /// </summary>
        /// <value>The frame rate.</value>
        [XmlElement("Frt")]
        public int FrameRate { get; set; }

        /// <summary>
        /// Gets or sets the image quality.
        /// </summary>
        /// <value>The image quality.</value>
        [XmlElement("Qtz")]
        public int ImageQuality { get; set; }

        /// <summary>
        /// Gets or sets the input filter mode.
        /// </summary>
        /// <value>The input filter mode.</value>
        [XmlElement("InFlt")]
        public InputFilterMode InputFilterMode { get; set; }

        /// <summary>
        /// Gets or sets the keyframe interval.
        /// </summary>
        /// <value>The keyframe interval.</value>
        [XmlElement("KeyInt")]
        public int KeyframeInterval { get; set; }

        /// <summary>
        /// Gets or sets if bitrate is enabled.
        /// </summary>
        /// <value><c>true</c> if bit rate control is enabled, <c>false</c> otherwise.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("BrtCtrl")]
        public int BitrateControlSerialized { get; set; }

        /// <summary>
        /// Gets or sets if bitrate is enabled.
        /// </summary>
        /// <value><c>true</c> if bit rate control is enabled, <c>false</c> otherwise.</value>
        [XmlIgnore]
        public bool BitrateControl
        {
            // Any nonzero value read from XML counts as enabled, but writing always stores exactly
            // 1 or 0, so a stored 2 comes back as 1 after a round trip.
            get { return BitrateControlSerialized != 0; }
            set { BitrateControlSerialized = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets or sets the Verint compression mode
        /// </summary>
        /// <value>The <see cref="VerintCompressionMode"/> which specifies the version of the encoding algorithm used.</value>
        [XmlElement("CompMd")]
        public VerintCompressionMode CompressionMode { get; set; }

        /// <summary>
        /// Gets or sets the keyframe interval as serialized (either 0 == in seconds or 1 == in frames).
        /// </summary>
        /// <value>The <see cref="KeyframeIntervalFrameSerialized"/>.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("KeyIntFr")]
        public int KeyframeIntervalFrameSerialized { get; set; }

        /// <summary>
        /// Gets or sets the key frame interval mesure.
        /// </summary>
        /// <value>The <see cref="KeyFrameIntervalMesure"/>.</value>
        [XmlIgnore]
        public KeyFrameIntervalMesure KeyFrameIntervalMesure
        {
            get
            {
                // Only 0 maps to Seconds; 1, 2 or a negative number all read as Images, which
                // makes Images the catch-all for unknown stored values.
                return KeyframeIntervalFrameSerialized == 0 ? KeyFrameIntervalMesure.Seconds : KeyFrameIntervalMesure.Images;
            }

            set
            {
                // Every value other than Seconds is written as 1, so a round trip turns any
                // nonzero stored value into 1.
                KeyframeIntervalFrameSerialized = value == KeyFrameIntervalMesure.Seconds ? 0 : 1;
            }
        }
    }
}
