// Stub (maker's library): a configuration property with its default value.
using System;

namespace Lantedor.Configuration
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ConfigurationPropertyAttribute : Attribute
    {
        /// <summary>The attribute name in the file; the property's name when not given.</summary>
        public string Name { get; set; }
        public object DefaultValue { get; set; }
        public bool IsRequired { get; set; }
    }
}
