/*
 * Holds Sony camera settings under the SonyVideoXMLCfg root and rewrites them from a resolution
 * preset. ApplyVideoPreset deserializes a SonyVideoXmlCapsVideoXmlCaps document and the current
 * configuration. It turns the supported resolution list into integers sorted largest first, picks
 * one index for the preset and stores it in Resolution. All other settings pass through unchanged,
 * and the result is returned as compact XML.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Lantedor.Archiver.Common.VideoXmlCaps;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Config.Enumerations;

namespace Lantedor.Archiver.Common.VideoXmlConfig
{
    [XmlRoot("SonyVideoXMLCfg")]
    public class SonyVideoXmlConfigVideoXmlConfig
    {
        #region public members

        [XmlElement("OpMode")]
        public uint OpMode { get; set; }

        [XmlIgnore]
        public bool PtzCoax
        {
            get { return PtzCoaxSerializable != 0; }
            set { PtzCoaxSerializable = value ? 1 : 0; }
        }
        [XmlElement("PtzCoax")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int PtzCoaxSerializable { get; set; }

        [XmlElement("CurrRes")]
        public uint Resolution { get; set; }

        [XmlElement("Tampering")]
        public uint Tampering { get; set; }

        [XmlIgnore]
        public bool VmfEvents
        {
            get { return VmfEventsSerializable != 0; }
            set { VmfEventsSerializable = value ? 1 : 0; }
        }
        [XmlElement("VmfEvents")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int VmfEventsSerializable { get; set; }

        [XmlIgnore]
        public bool Wdr
        {
            get { return WdrSerializable != 0; }
            set { WdrSerializable = value ? 1 : 0; }
        }
        [XmlElement("Wdr")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int WdrSerializable { get; set; }

        [XmlElement("Xdnr")]
        public uint Xdnr { get; set; }

        /// <summary>
        /// Only VmfEvents, Wdr and PtzCoax go through bool wrappers; Tampering, Xdnr, OpMode and
        /// Resolution are raw uint codes.
        /// </summary>
        public SonyVideoXmlConfigVideoXmlConfig()
        {
            Resolution = 0;
            Tampering = 2;
            VmfEvents = true;
            Wdr = true;
            PtzCoax = false;
            OpMode = 0;
            Xdnr = 3;
        }

        /// <summary>
        /// Applies the video preset.
        /// </summary>
        /// <param name="xmlCaps">The XML caps.</param>
        /// <param name="xmlConfig">The XML configuration.</param>
        /// <param name="resolution">The resolution.</param>
        /// <param name="frameRate">The frame rate.</param>
        /// <returns>Configuration the xml.</returns>
        public static string ApplyVideoPreset(string xmlCaps, string xmlConfig, ResolutionPreset resolution, int frameRate)
        {
            SonyVideoXmlCapsVideoXmlCaps caps = SerializationHelper.Deserialize<SonyVideoXmlCapsVideoXmlCaps>(xmlCaps);

            // A null or empty configuration string starts from the constructor defaults, so
            // Resolution begins at 0.
            SonyVideoXmlConfigVideoXmlConfig config = string.IsNullOrEmpty(xmlConfig) ? new SonyVideoXmlConfigVideoXmlConfig() : SerializationHelper.Deserialize<SonyVideoXmlConfigVideoXmlConfig>(xmlConfig);

            var allResolutions = caps.SupportedResolutions.Split(',');
            // Empty entries are dropped before parsing, and the values are then sorted descending:
            // "2,12,,7" becomes [12, 7, 2]. A non-numeric entry makes int.Parse throw, and nothing
            // here catches it.
            var resolutionInts = allResolutions.
            Where(x => !String.IsNullOrEmpty(x)).
            Select(int.Parse).
            OrderBy(x => x).
            Reverse().
            ToArray();

            // -1 marks that no index was chosen. It also stays -1 for any preset not handled by
            // the switch, which leaves Resolution as it was.
            int resolutionIndex = -1;

            // An empty or all-blank SupportedResolutions list skips the preset entirely and keeps
            // the stored Resolution.
            if (resolutionInts.Any())
            {
                switch (resolution)
                {
                    case ResolutionPreset.HighResolution:
                        // Grab the largest resolution
                        resolutionIndex = resolutionInts.First();
                        break;
                    // Takes the largest index below 10, for example 7 from [12, 7, 2]. If every
                    // index is 10 or more, as in [15, 12], the lowest one, 12, is used.
                    case ResolutionPreset.MediumResolution:
                        // below 10
                        resolutionIndex = resolutionInts.Where(x => x < 10).DefaultIfEmpty(-1).First();
                        if (resolutionIndex == -1)
                        {
                            // Resolution isn't available, use lowest
                            resolutionIndex = resolutionInts.Reverse().First();
                        }

                        break;
                    // Takes the largest index no higher than 1, for example 1 from [12, 7, 1, 0].
                    // If there is none, as in [12, 7], it falls back to the lowest one, 7.
                    case ResolutionPreset.LowResolution:
                        resolutionIndex = resolutionInts.Where(x => x <= 1).DefaultIfEmpty(-1).First();
                        if (resolutionIndex == -1)
                        {
                            // Resolution isn't available, use lowest
                            resolutionIndex = resolutionInts.Reverse().First();
                        }

                        break;
                }

                if (resolutionIndex != -1)
                {
                    config.Resolution = (uint)resolutionIndex;
                }
            }

            // Only Resolution may have changed; every other field is written back exactly as it
            // was read or defaulted.
            return SerializationHelper.SerializeToCompactXml(config, typeof(SonyVideoXmlConfigVideoXmlConfig));
        }
        #endregion
    }
}
