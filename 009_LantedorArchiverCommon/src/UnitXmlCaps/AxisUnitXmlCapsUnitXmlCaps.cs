using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.UnitXmlCaps
{
    /// <summary>
    /// Unit Xml Caps for Axis
    /// </summary>
    [XmlRoot("AxisUnitXmlCaps")]
    public class AxisUnitXmlCapsUnitXmlCaps
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisUnitXmlCapsUnitXmlCaps"/> class.
        /// </summary>
        public AxisUnitXmlCapsUnitXmlCaps()
        {
            // Each boolean setter below writes its int backing element as 0 or 1, so the defaults
            // reach XML as integers.
            BitrateSupported = false;
            ConnectionModuleSupported = false;
            AudioDuplexModeAvailable = false;
            UPnPSupported = false;
            MjpegAvailable = true;
            // The API version defaults to 2 and is stored as a plain integer, not as a flag.
            ApiVersion = 2;
            BonjourSupported = true;
            ZeroConfSupported = true;
            ExternalPanTiltSupported = false;
            // The cleanup ranges default to 0..7000 for max age and 0..99 for level. They are
            // meant to be replaced by the ranges the device reports, and a caller should clamp
            // user values to them.
            CleanupMaxAgeRangeMin = 0;
            CleanupMaxAgeRangeMax = 7000;
            CleanupLevelRangeMin = 0;
            CleanupLevelRangeMax = 99;
            DigitalAutoTrackingSupported = false;
            // SdCardSupported is not set here, so it stays at int default 0 (false). SdCardStatus
            // and SdCardFileSystem stay null, not empty.
            ExternalCoaxPtzSupported = false;
        }

        /// <summary>
        /// Serializable flag for BitrateSupported
        /// </summary>
        [XmlElement("BitrateSupported")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int BitrateSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [bitrate supported].
        /// </summary>
        /// <value><c>true</c> if [bitrate supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool BitrateSupported
        {
            // Nonzero reads as true and writes store 1 or 0; every flag in this class follows this
            // pattern.
            get { return BitrateSupportedSerializable != 0; }
            set { BitrateSupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializable Flag for ConnectionModuleSupported
        /// </summary>
        [XmlElement("ConnectionModuleSupported")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ConnectionModuleSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [connection module supported].
        /// </summary>
        /// <value><c>true</c> if [connection module supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool ConnectionModuleSupported
        {
            get { return ConnectionModuleSupportedSerializable != 0; }
            set { ConnectionModuleSupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializable Flag for AudioDuplexModeAvailable
        /// </summary>
        [XmlElement("DuplexMd")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int AudioDuplexModeAvailableSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [audio duplex mode available].
        /// </summary>
        /// <value><c>true</c> if [audio duplex mode available]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool AudioDuplexModeAvailable
        {
            get { return AudioDuplexModeAvailableSerializable != 0; }
            set { AudioDuplexModeAvailableSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializable flag for UpnP supported
        /// </summary>
        [XmlElement("UPnP")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int UPnPSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [UPnP supported].
        /// </summary>
        /// <value><c>true</c> if [UPnP supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool UPnPSupported
        {
            get { return UPnPSupportedSerializable != 0; }
            set { UPnPSupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializable Flag for MJPEG supported
        /// </summary>
        [XmlElement("MJPEG")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int MjpegAvailableSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Mjpeg Available].
        /// </summary>
        /// <value><c>true</c> if [Mjpeg Available]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool MjpegAvailable
        {
            get { return MjpegAvailableSerializable != 0; }
            // MJPEG is the only codec flag that defaults to true here, so it is serialized as 1
            // unless a device reports otherwise.
            set { MjpegAvailableSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// ApiVersion
        /// </summary>
        [XmlElement("API")]
        public int ApiVersion { get; set; }

        /// <summary>
        /// Serializable flag for Bonjour supported
        /// </summary>
        [XmlElement("Bonjour")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int BonjourSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Bonjour supported].
        /// </summary>
        /// <value><c>true</c> if [Bonjour supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool BonjourSupported
        {
            get { return BonjourSupportedSerializable != 0; }
            set { BonjourSupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializable Flag for ZeroConf supported
        /// </summary>
        [XmlElement("ZeroConf")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ZeroConfSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [ZeroConf supported].
        /// </summary>
        /// <value><c>true</c> if [ZeroConf supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool ZeroConfSupported
        {
            get { return ZeroConfSupportedSerializable != 0; }
            set { ZeroConfSupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets or sets the ExtPT Available flag.
        /// </summary>
        [XmlElement("ExtPT")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ExtPTSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [PTZ supported].
        /// </summary>
        /// <value><c>true</c> if [PTZ supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool ExternalPanTiltSupported
        {
            // The XML name ExtPT differs from the property name; renaming the element breaks
            // stored documents.
            get { return ExtPTSupportedSerializable != 0; }
            set { ExtPTSupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets or sets the External Coaxial PTZ V2
        /// </summary>
        [XmlElement("CoaxialPTZ")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ExtCoaxPtzSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [External Coaxial PTZ supported V2].
        /// </summary>
        /// <value><c>true</c> if [External Coaxial PTZ supported V2]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool ExternalCoaxPtzSupported
        {
            // Serialized as "CoaxialPTZ", not under the property's own name.
            get { return ExtCoaxPtzSupportedSerializable != 0; }
            set { ExtCoaxPtzSupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializable Flag for DigitalAutoTrackingSupported
        /// </summary>
        [XmlElement("DigitalAutoTracking")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int DigitalAutoTrackingSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [digital auto tracking supported].
        /// </summary>
        /// <value><c>true</c> if [digital auto tracking supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool DigitalAutoTrackingSupported
        {
            get { return DigitalAutoTrackingSupportedSerializable != 0; }
            set { DigitalAutoTrackingSupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Serializable Flag for SdCard Supported
        /// </summary>
        [XmlElement("SdCard")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int SdCardSupportedSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [SdCard supported].
        /// </summary>
        /// <value><c>true</c> if [SdCard supported]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool SdCardSupported
        {
            // When true, the SD card size and status fields carry meaning. When false they keep
            // their defaults: 0 for the sizes and null for the strings.
            get { return SdCardSupportedSerializable != 0; }
            set { SdCardSupportedSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets or sets SD card Status.
        /// </summary>
        /// <value>The sd card status (AXIS SD Card "State" value).</value>
        [XmlElement("SdCardStatus")]
        public string SdCardStatus { get; set; }

        /// <summary>
        /// Gets or sets the SD card capacity.
        /// </summary>
        /// <value>The sd card total capacity.</value>
        [XmlElement("SdCardTotalSize")]
        public ulong SdCardTotalSize { get; set; }

        /// <summary>
        /// Gets or sets the SD card capacity.
        /// </summary>
        /// <value>The sd card free size.</value>
        [XmlElement("SdCardFreeSize")]
        public ulong SdCardFreeSize { get; set; }

        /// <summary>
        /// Gets or sets the SD card file system.
        /// </summary>
        /// <value>The sd card file system as hexadecimal value.</value>
        [XmlElement("SdCardFileSys")]
        public string SdCardFileSystem { get; set; }

        /// <summary>
        /// Obtained by scanning the available ranges of the dom.storageSettings.cleanupMaxAge settings.
        /// </summary>
        /// <value>
        /// The cleanup max age range minimum.
        /// </value>
        [XmlElement("CleanupMaxAgeRangeMin")]
        public int CleanupMaxAgeRangeMin { get; set; }

        /// <summary>
        /// Obtained by scanning the available ranges of the dom.storageSettings.cleanupMaxAge settings.
        /// </summary>
        /// <value>
        /// The cleanup max age range maximum.
        /// </value>
        [XmlElement("CleanupMaxAgeRangeMax")]
        public int CleanupMaxAgeRangeMax { get; set; }

        /// <summary>
        /// Obtained by scanning the available ranges of the dom.storageSettings.cleanupLevel settings.
        /// </summary>
        /// <value>
        ///   The cleanup level range minimum.
        /// </value>
        [XmlElement("CleanupLevelRangeMin")]
        public int CleanupLevelRangeMin { get; set; }

        /// <summary>
        /// Obtained by scanning the available ranges of the dom.storageSettings.cleanupLevel settings.
        /// </summary>
        /// <value>
        ///   The cleanup level range maximum.
        /// </value>
        [XmlElement("CleanupLevelRangeMax")]
        public int CleanupLevelRangeMax { get; set; }
    }
}
