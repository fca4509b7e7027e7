/*
 * Stores Pelco PTZ and serial-line settings under the PelcoVideoXMLCfg root. The constructor
 * defaults give 8 data bits, 1 stop bit and 9600 baud, and Parity and PtzState are kept as raw
 * uint codes.
 */
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.VideoXmlConfig
{
    [XmlRoot("PelcoVideoXMLCfg")]
    public class PelcoVideoXmlConfigVideoXmlConfig
    {
        public PelcoVideoXmlConfigVideoXmlConfig()
        {
            PtzProtocol = 0;
            Databit = 8;
            Parity = 78;
            Stopbit = 1;
            Baudrate = 9600;
            PtzState = 2;
            Palette = string.Empty;
        }

        [XmlElement("PTZ")]
        public uint PtzProtocol { get; set; }

        [XmlElement("Data")]
        public uint Databit { get; set; }

        [XmlElement("Parity")]
        public uint Parity { get; set; }

        [XmlElement("Stop")]
        public uint Stopbit { get; set; }

        [XmlElement("Baud")]
        public uint Baudrate { get; set; }

        [XmlElement("PTZState")]
        public uint PtzState { get; set; }

        /// <summary>
        /// Palette defaults to an empty string rather than null, so a missing Pal element
        /// deserializes as empty.
        /// </summary>
        [XmlElement("Pal")]
        public string Palette { get; set; }

    }
}
