using System.Xml.Serialization;
using Lantedor.Archiver.Common.Enums;

namespace Lantedor.Archiver.Common.CompressionConfig
{
    /// <summary>
    /// Compression config for MJPEG Vivotek encoder
    /// </summary>
    [XmlRoot("VivoMjp")]
    public class VivotekMJPEGCompressionConfig : VideoCompressionBaseXml
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VivotekMJPEGCompressionConfig"/> class.
        /// </summary>
        public VivotekMJPEGCompressionConfig()
        {
            ResolutionX = 352;
            ResolutionY = 240;
            // PAL size is 0x0, so this encoder has no PAL default.
            ResolutionXPal = 0;
            ResolutionYPal = 0;
            IsImageCropped = false;
            // This value of 17 is shared with the Vivotek MPEG4 config and differs from the Verint
            // configs' 2; it is not read in this class.
            OmnicastValue = 17;
            FrameRate = 30;
            // Quality is stored under the element named "Qtz", the same name the other configs use
            // for quantization.
            ImageQuality = 3;
        }

        /// <summary>
        /// Gets or sets the framerate. DRV attribute is FrmR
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
    }
}
