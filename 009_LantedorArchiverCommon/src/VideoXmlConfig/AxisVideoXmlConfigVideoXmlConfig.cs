/*
 * Stores per-camera settings for Axis devices as XML under the AxisVideoXMLCfg root, using short
 * element names such as TmpOn and ImgRot. Some switches are int elements behind XmlIgnore bool
 * wrappers, so they appear as 0 or 1. Others are plain bool elements written as true or false. A
 * new field must use the form that existing documents use. The constructor supplies the defaults
 * for a newly created configuration.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.VideoXmlConfig
{
    [XmlRoot("AxisVideoXMLCfg")]
    public class AxisVideoXmlConfigVideoXmlConfig
    {
        /// <summary>
        /// EdgeRecording is not set here, so its backing int stays 0 and it reads false in a new
        /// instance.
        /// </summary>
        public AxisVideoXmlConfigVideoXmlConfig()
        {
            ImageRotation = 1;
            TamperingEnabled = true;
            TamperingMinDuration = 20;

            DarkImageDetected = true;

            AudioAlarmEnabled = false;
            AlarmLevel = 50;

            AutoRotationEnabled = false;

            ShockDetectionEventEnabled = true;
            ShockLevel = 80;

            SignalEventEnabled = true;
            StorageErrorEventEnabled = false;
        }

        [XmlElement("ImgRot")]
        public uint ImageRotation { get; set; }

        [XmlElement("TmpOn")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int TamperingEnabledSerializable { get; set; }
        [XmlIgnore]
        public bool TamperingEnabled
        {
            get { return TamperingEnabledSerializable != 0; }
            set { TamperingEnabledSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// TamperingMinDuration and the level fields are unsigned, so a negative value in the XML
        /// fails to deserialize.
        /// </summary>
        [XmlElement("TmpMinDur")]
        public uint TamperingMinDuration { get; set; }

        [XmlElement("DarkImgDet")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int DarkImageDetectedSerializable { get; set; }
        [XmlIgnore]
        public bool DarkImageDetected
        {
            get { return DarkImageDetectedSerializable != 0; }
            set { DarkImageDetectedSerializable = value ? 1 : 0; }
        }

        [XmlElement("AudAlarmOn")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int AudioAlarmEnabledSerializable { get; set; }
        [XmlIgnore]
        public bool AudioAlarmEnabled
        {
            get { return AudioAlarmEnabledSerializable != 0; }
            set { AudioAlarmEnabledSerializable = value ? 1 : 0; }
        }

        [XmlElement("AlarmLvl")]
        public uint AlarmLevel { get; set; }

        [XmlElement("EdgeRecording")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int EdgeRecordingSerializable { get; set; }
        [XmlIgnore]
        public bool EdgeRecording
        {
            get { return EdgeRecordingSerializable != 0; }
            set { EdgeRecordingSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// From here on, the switches are plain bool elements, so their XML text is true or false,
        /// unlike the 0/1 int elements above.
        /// </summary>
        [XmlElement("AutoRot")]
        public bool AutoRotationEnabled { get; set; }

        [XmlElement("ShockEvent")]
        public bool ShockDetectionEventEnabled { get; set; }

        [XmlElement("ShockLevel")]
        public uint ShockLevel { get; set; }

        [XmlElement("SignalEvent")]
        public bool SignalEventEnabled { get; set; }

        [XmlElement("StorageErrorEvent")]
        public bool StorageErrorEventEnabled { get; set; }
    }
}
