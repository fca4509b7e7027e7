// Stub (maker's library): XML serialization helper of the maker's serialization library.
// Reads and writes records with the framework's XmlSerializer; "compact" XML has no declaration,
// no indentation and no xsi/xsd namespace declarations on the root.
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Serialization
{
    public static class SerializationHelper
    {
        public static T Deserialize<T>(string xml)
        {
            using (var reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        public static string SerializeToCompactXml(object value, Type type)
        {
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = false };
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (var text = new StringWriter())
            {
                using (var writer = XmlWriter.Create(text, settings))
                    new XmlSerializer(type).Serialize(writer, value, namespaces);
                return text.ToString();
            }
        }
    }
}
