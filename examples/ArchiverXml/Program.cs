using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;
using Lantedor.Archiver.Common.UnitXmlConfig;
using Lantedor.Archiver.Common.VideoXmlCaps;
using Lantedor.Archiver.Common.VideoXmlConfig;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Config.Enumerations;

namespace ArchiverXml
{
    /// <summary>
    /// Usage: ArchiverXml.exe file.xml... [stream1,stream2...]
    /// Each XML file is read into the record whose XML root it has and written back. Arguments that are no file are
    /// Bosch base operating mode pairs, printed in their order.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Assembly records = typeof(SonyVideoXmlConfigVideoXmlConfig).Assembly;
            string sonyConfig = string.Empty;
            string sonyCaps = null;
            foreach (string file in args.Where(File.Exists))
            {
                string xml = File.ReadAllText(file);
                string root = XDocument.Parse(xml).Root.Name.LocalName;
                Type type = records.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<XmlRootAttribute>()?.ElementName == root);
                if (type == null)
                {
                    Console.WriteLine("{0}: no record has the root <{1}>", file, root);
                    continue;
                }
                object record;
                using (var reader = new StringReader(xml))
                    record = new XmlSerializer(type).Deserialize(reader);
                Console.WriteLine("{0}: {1}", file, type.FullName);
                Console.WriteLine("  " + SerializationHelper.SerializeToCompactXml(record, type));

                var ge = record as GEUnitXmlConfigUnitXmlConfig;
                if (ge != null)
                {
                    Console.WriteLine("  cameras enabled: " + string.Join(",", Enumerable.Range(0, 32).Where(ge.IsCameraEnabled)));
                    int count = ge.ExternalEncodersList.Split(';').Length;
                    for (int n = 1; n <= count; n++)
                        Console.WriteLine("  external encoder {0}: {1}", n, ge.GetExternalEncoder(n));
                }
                if (record is SonyVideoXmlCapsVideoXmlCaps)
                    sonyCaps = xml;
                if (record is SonyVideoXmlConfigVideoXmlConfig)
                    sonyConfig = xml;
            }

            if (sonyCaps != null)
            {
                foreach (ResolutionPreset preset in Enum.GetValues(typeof(ResolutionPreset)))
                    Console.WriteLine("{0}: {1}", preset, SonyVideoXmlConfigVideoXmlConfig.ApplyVideoPreset(sonyCaps, sonyConfig, preset, 30));
            }

            var tuples = args.Where(a => !File.Exists(a)).Select(a => new BaseOpModeTuple(a)).ToList();
            if (tuples.Count > 0)
            {
                tuples.Sort();
                Console.WriteLine("base operating modes, lowest first:");
                foreach (BaseOpModeTuple tuple in tuples)
                    Console.WriteLine("  {0},{1} ({2}){3}", tuple.Stream1, tuple.Stream2, tuple,
                        tuple.Stream1.IsLessThan720p() ? " below 720p" : tuple.Stream1.IsHighFrameRate() ? " high frame rate" : "");
            }
            return 0;
        }
    }
}
