// Stub (maker's library): a configuration property with its default value.
using System;

namespace Lantedor.Configuration
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ConfigurationPropertyAttribute : Attribute
    {
        public object DefaultValue { get; set; }
        public bool IsRequired { get; set; }
    }
}
