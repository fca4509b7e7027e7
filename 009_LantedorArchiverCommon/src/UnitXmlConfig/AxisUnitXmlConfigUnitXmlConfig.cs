using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace Lantedor.Archiver.Common.UnitXmlConfig
{
    /// <summary>
    /// Class to serialize AxisUnitXmlConfig configuration file
    /// </summary>
    [XmlRoot("AxisUnitXmlConfigConfig")]
    public class AxisUnitXmlConfigUnitXmlConfig
    {
        public AxisUnitXmlConfigUnitXmlConfig()
        {
            // XmlSerializer runs this constructor first, so these values are what a file missing
            // the matching element deserializes to.
            Bitrate = 0;
            ConnectionModule = false;
            // The default duplex mode is 3, and it is written under the element name DuplexMd.
            AudioDuplexMode = 3;
            // The three discovery options default to enabled, so an older file without these
            // elements leaves discovery on.
            UPnPEnabled = true;
            BonjourEnabled = true;
            ZeroConfEnabled = true;
            ExternalPanTiltConnected = false;
            DigitalAutoTrackingEnabled = false;
            StorageLocked = false;
            StorageMountOnBoot = true;
            // The cleanup policy is kept as free text, so a value other than "fifo" passes through
            // unchecked.
            StorageCleanupPolicyActive = "fifo";
            // These defaults are a maximum age of 30 and a level of 95, stored as unsigned values
            // with no range check.
            StorageCleanupMaxAge = 30;
            StorageCleanupLevel = 95;
        }

        /// <summary>
        /// Serializes and deserializes XML file for current bit rate of unit
        /// </summary>
        [XmlElement("Bitrate")]
        public uint Bitrate { get; set; }


        /// <summary>
        /// Serializes and deserializes XML file for additional connection module (like lights)
        /// </summary>
        [XmlElement("ConnectionModule")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ConnectionModuleSerializable { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file for additional connection module (like lights)
        /// </summary>
        [XmlIgnore()]
        public bool ConnectionModule
        {
            // A nonzero value in the file reads as true, and the setter always writes 1 or 0.
            get { return ConnectionModuleSerializable != 0; }
            set
            {
                ConnectionModuleSerializable = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Serializes and deserializes XML file for duplex mode
        /// </summary>
        [XmlElement("DuplexMd")]
        public uint AudioDuplexMode { get; set; }

        /// <summary>
        /// Serialization and deserialization for UPnP Enabled (Boolean can't be serialize.. )
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("UPnP")]
        public int UPnPEnabledSerializable { get; set; }

        /// <summary>
        /// Gets/sets UPnP settings : Enabled(1) or Disabled(0)
        /// </summary>
        [XmlIgnore()]
        public bool UPnPEnabled
        {
            // Because the default is true, UPnP is only off when the file holds an explicit 0.
            get { return UPnPEnabledSerializable != 0; }
            set { UPnPEnabledSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serialization and deserialization for Bonjour Enabled (Boolean can't be serialize..)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("Bonjour")]
        public int BonjourEnabledSerializable { get; set; }

        /// <summary>
        /// Gets/sets Bonjour settings : Enabled(1) or Disabled(0)
        /// </summary>
        [XmlIgnore()]
        public bool BonjourEnabled
        {
            get { return BonjourEnabledSerializable != 0; }
            set { BonjourEnabledSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serialization and deserialization for ZeroConf Enabled (Boolean can't be serialize..)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("ZeroConf")]
        public int ZeroConfEnabledSerializable { get; set; }

        /// <summary>
        /// Gets/sets ZeroConf settings : Enabled(1) or Disabled(0)
        /// </summary>
        [XmlIgnore()]
        public bool ZeroConfEnabled
        {
            get { return ZeroConfEnabledSerializable != 0; }
            set { ZeroConfEnabledSerializable = value ? 1 : 0; }
        }

        #region VPTZ
        /// <summary>
        /// Serializes and deserializes external PanTilt value (30-31)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("ExtPT")]
        public int ExPtConnectedSerializable { get; set; }

        /// <summary>
        /// External PanTilt value (true/false) (30-31)
        /// </summary>
        [XmlIgnore()]
        public bool ExternalPanTiltConnected
        {
            // This backs the ExtPT element, and the flag is true for any nonzero stored int.
            get { return ExPtConnectedSerializable != 0; }
            set
            {
                ExPtConnectedSerializable = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Serializes and deserializes external coaxial PTZ value
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("CoaxialPTZ")]
        public int ExCoaxPtzEnabledSerializable { get; set; }

        /// <summary>
        /// External coaxial PTZ value (true/false)
        /// </summary>
        [XmlIgnore()]
        public bool ExternalCoaxPtzEnabled
        {
            // The constructor does not set this flag, so it starts from the int default of 0,
            // which reads as false.
            get { return ExCoaxPtzEnabledSerializable != 0; }
            set
            {
                ExCoaxPtzEnabledSerializable = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Serializes and deserializes external digital auto tracking value (50-51)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("DigitalTrack")]
        public int DigitalAutoTrackingEnabledSerializable { get; set; }

        /// <summary>
        /// External digital auto tracking value (true/false) (50-51)
        /// </summary>
        [XmlIgnore()]
        public bool DigitalAutoTrackingEnabled
        {
            // This backs the DigitalTrack element, and a nonzero value reads as enabled.
            get { return DigitalAutoTrackingEnabledSerializable != 0; }
            set
            {
                DigitalAutoTrackingEnabledSerializable = value ? 1 : 0;
            }
        }
        #endregion

        #region Storage related
        /// <summary>
        /// Serializes and deserializes unit storage lock value
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("StorageLocked")]
        public int StorageLockedSerializable { get; set; }

        /// <summary>
        /// Unit storage lock value (true/false)
        /// </summary>
        [XmlIgnore()]
        public bool StorageLocked
        {
            // The setter writes 1 or 0 only, so a locked storage is saved as StorageLocked set to
            // 1.
            get { return StorageLockedSerializable != 0; }
            set
            {
                StorageLockedSerializable = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Serializes and deserializes unit storage mount on boot value
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("StorageMountOnBoot")]
        public int StorageMountOnBootSerializable { get; set; }

        /// <summary>
        /// Unit storage mount on boot value (true/false)
        /// </summary>
        [XmlIgnore()]
        public bool StorageMountOnBoot
        {
            // The default is true, so a file without this element mounts the storage on boot.
            get { return StorageMountOnBootSerializable != 0; }
            set
            {
                StorageMountOnBootSerializable = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Serializes and deserializes string of the active unit storage cleanup policy
        /// </summary>
        [XmlElement("StorageCleanupPolicyActive")]
        public string StorageCleanupPolicyActive { get; set; }

        /// <summary>
        /// Serializes and deserializes uint of the active unit storage cleanup policy maximum day you want to keep footage
        /// </summary>
        [XmlElement("StorageCleanupMaxAge")]
        public uint StorageCleanupMaxAge { get; set; }

        /// <summary>
        /// Serializes and deserializes uint of the active unit storage cleanup policy threshold percentage
        /// </summary>
        [XmlElement("StorageCleanupLevel")]
        public uint StorageCleanupLevel { get; set; }

        #endregion
    }
}
