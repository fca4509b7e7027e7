using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace Lantedor.Archiver.Common.UnitXmlConfig
{
    /// <summary>
    /// Class to serialize PanasonicUnitXmlConfig configuration file
    /// </summary>
    [XmlRoot("PanasonicUnitXmlConfigConfig")]
    public class PanasonicUnitXmlConfigUnitXmlConfig
    {
        public PanasonicUnitXmlConfigUnitXmlConfig()
        {
            // These defaults enable MPEG4 and MJPEG and leave H264 off. They apply to any element
            // missing from the file.
            UnitConnectionType = 1;
            EnableMpeg4 = true;
            EnableH264 = false;
            EnableMjpeg = true;
            EnableAudioOut = false;
            // This repeats the EnableAudioOut = false line above, because both set the same
            // backing int.
            EnableAudioOutSerializable = 0;
            // The height is kept as text, so it is not parsed or range-checked here.
            AutoTrackingCameraHeight = "2.5";
            // A stored 0 casts to whichever EPanasonicSelfReturnType member has the value 0.
            SelfReturnTypeSerializable = 0;
            // The default timer of 30 seconds matches the fallback used by the SelfReturnTimer
            // setter.
            SelfReturnTimerSerializable = 30;
            HomePositionSerializable = 0;
            MegaSD = false;
            MegaSDFaceDetection = false;
            ImageMode = 0;

        }

        /// <summary>
        /// Serializes and deserializes XML file for unit connection type
        /// </summary>
        [XmlElement("UnitConnectionType")]
        public UInt32 UnitConnectionType { get; set; }

        /// <summary>
        /// Serialization and deserialization for MPEG4Enabled (Boolean can't be serialize..  )
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("EnableMpeg4")]
        public int EnableMpeg4Serializable { get; set; }

        /// <summary>
        /// Gets/sets Mpeg4 settings : Enabled(1) or Disabled(0)
        /// </summary>
        [XmlIgnore()]
        public bool EnableMpeg4
        {
            get { return EnableMpeg4Serializable != 0; }
            set
            {
                EnableMpeg4Serializable = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Serialization and deserialization for H264Enabled (Boolean can't be serialize..  )
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("EnableH264")]
        public int EnableH264Serializable { get; set; }

        /// <summary>
        /// Gets/sets H264 settings : Enabled(1) or Disabled(0)
        /// </summary>
        [XmlIgnore()]
        public bool EnableH264
        {
            get { return EnableH264Serializable != 0; }
            set
            {
                EnableH264Serializable = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Serialization and deserialization for MJPEGEnabled (Boolean can't be serialize..  )
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("EnableMjpeg")]
        public int EnableMjpegSerializable { get; set; }

        /// <summary>
        /// Gets/sets Mjpeg settings : Enabled(1) or Disabled(0)
        /// </summary>
        [XmlIgnore()]
        public bool EnableMjpeg
        {
            get { return EnableMjpegSerializable != 0; }
            set
            {
                EnableMjpegSerializable = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Serialization and deserialization for AudioOutEnabled (Boolean can't be serialize..  )
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("EnableAudioOut")]
        public int EnableAudioOutSerializable { get; set; }

        /// <summary>
        /// Gets/sets AudioOut settings : Enabled(1) or Disabled(0)
        /// </summary>
        [XmlIgnore()]
        public bool EnableAudioOut
        {
            get { return EnableAudioOutSerializable != 0; }
            set { EnableAudioOutSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializes and deserializes the camera height for auto tracking.
        /// </summary>
        [XmlElement("AutoTrackingCameraHeight")]
        public string AutoTrackingCameraHeight { get; set; }

        /// <summary>
        /// Serializes and deserializes the type of self-return to execute.
        /// </summary>
        [XmlElement("AutoTrackingSelfReturn")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int SelfReturnTypeSerializable { get; set; }

        /// <summary>
        /// Serializes and deserializes the type of self-return to execute.
        /// </summary>
        [XmlIgnore()]
        public EPanasonicSelfReturnType SelfReturnType
        {
            // The cast does not validate, so an int in the file with no matching enum member
            // passes through unchanged.
            get { return (EPanasonicSelfReturnType)SelfReturnTypeSerializable; }
            set { SelfReturnTypeSerializable = (int)value; }
        }

        /// <summary>
        /// Serializes and deserializes the self-return timeout value in seconds.
        /// </summary>
        [XmlElement("AutoTrackingSelfReturnTimer")]
        public int SelfReturnTimerSerializable { get; set; }

        /// <summary>
        /// Serializes and deserializes the self-return timeout value in seconds.
        /// </summary>
        [XmlIgnore()]
        public string SelfReturnTimer
        {
            get { return SelfReturnTimerSerializable.ToString(); }
            set
            {
                // The value is reset to 30 before parsing, so text that is null or not a number
                // leaves 30 rather than the old value.
                SelfReturnTimerSerializable = 30;
                int timer;
                // Only text that parses as an int is accepted. Negative numbers are kept as they
                // are.
                if (int.TryParse(value, out timer))
                {
                    SelfReturnTimerSerializable = timer;
                }
            }
        }

        /// <summary>
        /// Serialization and deserialization for home position of system auto.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("AutoTrackingHomePosition")]
        public int HomePositionSerializable { get; set; }

        /// <summary>
        /// Home position of sytem auto
        /// </summary>
        [XmlIgnore()]
        public string HomePosition
        {
            get { return HomePositionSerializable.ToString(); }
            set
            {
                int actualValue = 0;
                // Text that cannot be parsed stores 0. For example, "abc" stores 0 and "5" stores
                // 5.
                HomePositionSerializable = 0;
                if (int.TryParse(value, out actualValue))
                {
                    HomePositionSerializable = actualValue;
                }
            }
        }

        /// <summary>
        /// Serialization and deserialization for MegaSD
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("MegaSDEnabled")]
        public int MegaSDSerializable { get; set; }

        /// <summary>
        /// Gets/sets MegaSD settings : Enabled(1) or Disabled(0)
        /// </summary>
        [XmlIgnore()]
        public bool MegaSD
        {
            // A nonzero stored value reads as enabled, and the setter writes 1 or 0.
            get { return MegaSDSerializable != 0; }
            set { MegaSDSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serialization and deserialization MegaSD Face Detection
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("MegaSDFaceDetectionEnabled")]
        public int MegaSDFaceDetectionSerializable { get; set; }

        /// <summary>
        /// Gets/sets MegaSD Face Detection settings : Enabled(1) or Disabled(0)
        /// </summary>
        [XmlIgnore()]
        public bool MegaSDFaceDetection
        {
            get { return MegaSDFaceDetectionSerializable != 0; }
            set { MegaSDFaceDetectionSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializes and deserializes XML file for unit current image mode
        /// </summary>
        [XmlElement("ImageMode")]
        public uint ImageMode { get; set; }
    }
}
