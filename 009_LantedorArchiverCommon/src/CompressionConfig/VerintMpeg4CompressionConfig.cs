using System.ComponentModel;
using System.Xml.Serialization;
using Lantedor.Archiver.Common.Enums;

namespace Lantedor.Archiver.Common.CompressionConfig
{
    /// <summary>
    /// Compression config for MPEG4 Verint encoder
    /// </summary>
    [XmlRoot("SSMp4")]
    public class VerintMpeg4CompressionConfig : VideoCompressionBaseXml
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VerintMpeg4CompressionConfig"/> class.
        /// </summary>
        public VerintMpeg4CompressionConfig()
        {
            // Same NTSC and PAL defaults as the H264 config: 352x240 and 352x288.
            ResolutionX = 352;
            ResolutionY = 240;
            ResolutionXPal = 352;
            ResolutionYPal = 288;
            IsImageCropped = false;
            // OmnicastValue 2 is shared with the H264 config; it is assigned here but never read
            // in this class.
            OmnicastValue = 2;
            BitRate = 600; // in Kbps
            FrameRate = 30; // In frame per second
            ImageQuality = 8;
            InputFilterMode = InputFilterMode.Medium;
            // KeyframeInterval is a bare count, and its unit comes only from
            // KeyFrameIntervalMesure; change both together, since 4 in Images means every fourth
            // frame.
            KeyframeInterval = 4; // In Second.
            // Writes 0 to the element serialized as "BrtCtrl".
            BitrateControl = false;
            CompressionMode = VerintCompressionMode.Sm4;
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
            get
            {
                // Zero is the only value that reads as false; every nonzero value reads as true,
                // the same rule the H264 config uses.
                if (BitrateControlSerialized == 0)
                    return false;

                return true;
            }
            // The boolean is always stored as 1 or 0, never as the original nonzero value.
            set { BitrateControlSerialized = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets or sets the Verint compression mode
        /// </summary>
        /// <value>The Verint compression mode</value>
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
                // 0 reads as Seconds and anything else as Images, so a malformed value still gives
                // a frame-based interval.
                return KeyframeIntervalFrameSerialized == 0 ? KeyFrameIntervalMesure.Seconds : KeyFrameIntervalMesure.Images;
            }

            set
            {
                // Writing normalizes the flag to 0 or 1.
                KeyframeIntervalFrameSerialized = value == KeyFrameIntervalMesure.Seconds ? 0 : 1;
            }
        }
    }
}
