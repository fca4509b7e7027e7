/*
 * Links a GE video source to a recording unit, identified by a GUID and an input number on that
 * unit, serialized under the GEVideoXMLCfg root.
 */
using System;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.VideoXmlConfig
{
    [XmlRoot("GEVideoXMLCfg")]
    public class GEVideoXmlConfigVideoXmlConfig
    {
        public GEVideoXmlConfigVideoXmlConfig()
        {
            RecordingUnitGuid = Guid.Empty;
            RecordingUnitInputNumber = 0;
        }

        [XmlElement("RecUnitGUID")]
        public Guid RecordingUnitGuid { get; set; }

        [XmlElement("UnitInputNumber")]
        public int RecordingUnitInputNumber { get; set; }
    }
}
