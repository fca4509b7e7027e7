/*
 * Holds Pelco camera capabilities for XML under the PelcoVideoXmlCaps root, exposing the raw int
 * elements through XmlIgnore bool wrappers.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.VideoXmlCaps
{
    [XmlRoot("PelcoVideoXmlCaps")]
    public class PelcoVideoXmlCaps
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PelcoVideoXmlCaps"/> class.
        /// </summary>
        public PelcoVideoXmlCaps()
        {
            PTZConfigurationSupported = false;
            PaletteList = string.Empty;
        }

        #region Serialization helpers and properties

        [XmlElement("PTZConfigurationSupp")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int PTZConfigurationSupp
        {
            get;
            set;
        }
        /// <summary>
        /// Nullable, so a document without a PTZSupp value can be told apart from one that sets it
        /// to 0.
        /// </summary>
        [XmlElement("PTZSupp")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int? PTZSupp
        {
            get;
            set;
        }

        [XmlIgnore]
        public bool PTZConfigurationSupported
        {
            get { return PTZConfigurationSupp != 0; }
            set { PTZConfigurationSupp = value ? 1 : 0; }
        }

        [XmlIgnore]
        public bool PTZSupported
        {
            // When PTZSupp is null, the answer falls back to the configuration flag:
            // PTZConfigurationSupp 1 with no PTZSupp gives true. Setting this property always
            // fills PTZSupp, which ends that fallback.
            get { return PTZSupp != null ? PTZSupp.Value != 0 : PTZConfigurationSupported; }
            set { PTZSupp = value ? 1 : 0; }
        }

        [XmlElement("PalList")]
        public string PaletteList { get; set; }

        #endregion
    }
}
