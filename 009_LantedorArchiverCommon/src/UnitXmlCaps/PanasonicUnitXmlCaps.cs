using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.UnitXmlCaps
{
    /// <summary>
    /// Unit Xml Caps for Panasonic
    /// </summary>
    [XmlRoot("PanasonicUnitXmlCaps")]
    public class PanasonicUnitXmlCaps
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PanasonicUnitXmlCaps"/> class.
        /// </summary>
        public PanasonicUnitXmlCaps()
        {
            CodecH264Supported = false;
            CodecMjpegSupported = false;
            CodecMpeg4Supported = false;
            AudioOutputSupported = false;
            // SupportedUnitConnectionTypes is a bit-flag combination, so 0 means no connection
            // types.
            SupportedUnitConnectionTypes = 0;
            AutoTrackingSupported = false;
            // Unlike the flags above, these booleans are serialized directly as XML booleans
            // (true/false), not as 0 or 1.
            AutoPanSupported = false;
            MegaSDSupported = true;
            MegaSDFaceDetectionSupported = true;
            PosAdjust360Supported = false;
            // The three list strings are not set here and stay null, so their list getters throw
            // until the XML supplies them.
            AutoTrackingCameraHeightSupported = true;
        }

        #region Codec Support XmlElement

        /// <summary>
        /// Serializable flag for H264Supported
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("CodecH264Supported")]
        public int CodecH264SupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Codec H264 supported].
        /// </summary>
        /// <value><c>true</c> if [Codec H264 supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool CodecH264Supported
        {
            get { return CodecH264SupportedSerializable != 0; }
            set { CodecH264SupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializable flag for MjpegSupported
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("CodecMjpegSupported")]
        public int CodecMjpegSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Codec Mjpeg supported].
        /// </summary>
        /// <value><c>true</c> if [Codec Mjpeg supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool CodecMjpegSupported
        {
            get { return CodecMjpegSupportedSerializable != 0; }
            set { CodecMjpegSupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializable flag for Mpeg4Supported
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("CodecMpeg4Supported")]
        public int CodecMpeg4SupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Codec Mpeg4 supported].
        /// </summary>
        /// <value><c>true</c> if [Codec Mpeg4 supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool CodecMpeg4Supported
        {
            get { return CodecMpeg4SupportedSerializable != 0; }
            set { CodecMpeg4SupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializable flag for AudioOutputSupported 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("AudioOutputSupported")]
        public int AudioOutputSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Audio output supported].
        /// </summary>
        /// <value><c>true</c> if [Audio output supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool AudioOutputSupported
        {
            get { return AudioOutputSupportedSerializable != 0; }
            set { AudioOutputSupportedSerializable = value ? 1 : 0; }
        }

        #endregion

        #region Unit Connection Attributes

        /// <summary>
        /// Supported Unit Connection types as flag combinations.
        /// </summary>
        [XmlElement("SuppUnitConn")]
        public uint SupportedUnitConnectionTypes { get; set; }

        #endregion

        #region Capabilities Xml Elements

        /// <summary>
        /// Gets or sets a value indicating whether [Auto Pan supported].
        /// </summary>
        /// <value><c>true</c> if [Auto Pan supported]; otherwise, <c>false</c>.</value>
        [XmlElement("AutoPanSupported")]
        public bool AutoPanSupported { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Auto Tracking Camera Height supported].
        /// </summary>
        /// <value><c>true</c> if [Auto Tracking Camera Height supported]; otherwise, <c>false</c>.</value>
        [XmlElement("AutoTrackingCameraHeightSupported")]
        public bool AutoTrackingCameraHeightSupported { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Auto Tracking supported].
        /// </summary>
        /// <value><c>true</c> if [Auto Tracking supported]; otherwise, <c>false</c>.</value>
        [XmlElement("AutoTrackingSupported")]
        public bool AutoTrackingSupported { get; set; }

        /// <summary>
        /// Gets or sets the auto tracking camera height list.
        /// </summary>
        /// <value>The auto tracking camera height list.</value>
        [XmlElement("AutoTrackingCameraHeightList")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AutoTrackingCameraHeightListSerializable { get; set; }

        /// <summary>
        /// Gets the auto tracking camera height list.
        /// </summary>
        /// <value>The auto tracking camera height list.</value>
        [XmlIgnore]
        public List<string> AutoTrackingCameraHeightList
        {
            // Split on ';' keeps empty entries: "a;;b" gives three items and "" gives one empty
            // item. A null backing string throws.
            get { return new List<string>(AutoTrackingCameraHeightListSerializable.Split(';')); }
        }

        /// <summary>
        /// Gets or sets the supported bitrate list.
        /// </summary>
        /// <value>The supported bitrates.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("Supported_Bitrates")]
        public string Supported_BitratesSerializable { get; set; }

        /// <summary>
        /// Gets the supported bitrate.
        /// </summary>
        /// <value>The supported bitrates.</value>
        [XmlIgnore]
        public List<int> Supported_Bitrates
        {
            get
            {
                // A trailing ';' or an empty string produces an empty entry, which makes int.Parse
                // throw a FormatException. Example: "512;1024" gives [512, 1024].
                List<string> stringlist = new List<string>(Supported_BitratesSerializable.Split(';'));
                return stringlist.Select(int.Parse).ToList();
            }
        }

        /// <summary>
        /// Gets or sets the self return time list.
        /// </summary>
        /// <value>The self return time list.</value>
        [XmlElement("AutoTrackingSelfReturnList")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string SelfReturnListSerializable { get; set; }

        /// <summary>
        /// Gets the self return time list.
        /// </summary>
        /// <value>The self return time list.</value>
        [XmlIgnore]
        public List<string> SelfReturnTimeList
        {
            // A new list is built on every read, so changes to the returned list are not stored.
            get { return new List<string>(SelfReturnListSerializable.Split(';')); }
        }

        /// <summary>
        /// Serializable flag for MegaSDSupported 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("MegaSDSupported")]
        public int MegaSDSupportedSerializable { get; set; }

        /// <summary>
        /// Gets a value indicating whether [MegaSD supported].
        /// </summary>
        /// <value><c>true</c> if [MegaSD supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool MegaSDSupported
        {
            // MegaSD defaults to supported (1), unlike most flags here.
            get { return MegaSDSupportedSerializable != 0; }
            set { MegaSDSupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializable flag for PosAdjust360Supported 
        /// </summary>
        [XmlElement("PosAdjust360Supported")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int PosAdjust360SupportedSerializable { get; set; }

        /// <summary>
        /// Gets a value indicating whether [Pos Adjust 360 supported].
        /// </summary>
        /// <value><c>true</c> if [Pos Adjust 360 supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool PosAdjust360Supported
        {
            get { return PosAdjust360SupportedSerializable != 0; }
            set { PosAdjust360SupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializable flag for MegaSDFaceDetectionSupported
        /// </summary>
        [XmlElement("MegaSDFaceDetectionSupported")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int MegaSDFaceDetectionSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Mega SD Face Detection supported].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [Mega SD Face Detection supported]; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool MegaSDFaceDetectionSupported
        {
            get { return MegaSDFaceDetectionSupportedSerializable != 0; }
            set { MegaSDFaceDetectionSupportedSerializable = value ? 1 : 0; }
        }

        #endregion
    }
}
