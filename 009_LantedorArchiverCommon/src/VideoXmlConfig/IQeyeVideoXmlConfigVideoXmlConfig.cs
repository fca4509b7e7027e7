/*
 * Holds the current IQeye resolution value as a uint under the IQeyeVideoXMLCfg root, defaulting
 * to 1.
 */
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.VideoXmlConfig
{
    [XmlRoot("IQeyeVideoXMLCfg")]
    public class IQeyeVideoXmlConfigVideoXmlConfig
    {
        public IQeyeVideoXmlConfigVideoXmlConfig()
        {
            Resolution = 1;
        }

        [XmlElement("CurrRes")]
        public uint Resolution { get; set; }
    }
}
