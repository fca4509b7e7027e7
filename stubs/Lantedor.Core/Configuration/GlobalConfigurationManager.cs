// Stub (maker's library): reads a configuration section: each [ConfigurationProperty] gets its default, then
// the value of the same-named attribute of the class's element in "<name>.config" beside the program, when there.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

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
                var section = new T();
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName + ".config");
                string elementName = typeof(T).GetCustomAttribute<ConfigurationClassAttribute>()?.DefaultName ?? typeof(T).Name;
                XElement element = File.Exists(path) ? XDocument.Load(path).Descendants(elementName).FirstOrDefault() : null;
                foreach (PropertyInfo property in typeof(T).GetProperties())
                {
                    var attribute = property.GetCustomAttribute<ConfigurationPropertyAttribute>();
                    if (attribute == null)
                    {
                        continue;
                    }
                    object value = (object)element?.Attribute(property.Name)?.Value ?? attribute.DefaultValue;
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
