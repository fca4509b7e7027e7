// Stub (maker's library): reads a configuration section: each [ConfigurationProperty] gets its default, then
// the value of the same-named attribute of the class's element in "<name>.config" beside the program (or in the
// file named by a full path), when there. A list property is read from the child elements of its element.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Lantedor.Configuration.Core;

namespace Lantedor.Configuration
{
    public static class GlobalConfigurationManager
    {
        /// <summary>Callers reach the same reader statically or through Instance.</summary>
        public static IConfigurationManager Instance { get; } = new FileConfigurationManager();

        public static T GetConfigurationSection<T>(string fileName) where T : class, new()
        {
            return Instance.GetConfigurationSection<T>(fileName);
        }

        private sealed class FileConfigurationManager : IConfigurationManager
        {
            public T GetConfigurationSection<T>(string fileName) where T : class, new()
            {
                string path = Path.IsPathRooted(fileName) ? fileName : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName + ".config");
                string elementName = typeof(T).GetCustomAttribute<ConfigurationClassAttribute>()?.DefaultName ?? typeof(T).Name;
                XElement element = File.Exists(path) ? XDocument.Load(path).Descendants(elementName).FirstOrDefault() : null;
                return (T)Read(typeof(T), element);
            }

            public SectionContainer<T> GetSectionContainer<T>(string fileName) where T : class, new()
            {
                return new SectionContainer<T>(fileName, () => GetConfigurationSection<T>(fileName));
            }

            private static object Read(Type type, XElement element)
            {
                object section = Activator.CreateInstance(type);
                foreach (PropertyInfo property in type.GetProperties())
                {
                    var attribute = property.GetCustomAttribute<ConfigurationPropertyAttribute>();
                    if (attribute == null)
                    {
                        continue;
                    }
                    string name = attribute.Name ?? property.Name;
                    if (typeof(IList).IsAssignableFrom(property.PropertyType) && property.PropertyType.IsGenericType)
                    {
                        var list = (IList)Activator.CreateInstance(property.PropertyType);
                        Type itemType = property.PropertyType.GetGenericArguments()[0];
                        foreach (XElement child in element?.Element(name)?.Elements() ?? Enumerable.Empty<XElement>())
                        {
                            list.Add(Read(itemType, child));
                        }
                        property.SetValue(section, list);
                        continue;
                    }
                    object value = (object)element?.Attribute(name)?.Value ?? attribute.DefaultValue;
                    if (value != null)
                    {
                        property.SetValue(section, Convert.ChangeType(value, property.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
                return section;
            }
        }
    }
}
