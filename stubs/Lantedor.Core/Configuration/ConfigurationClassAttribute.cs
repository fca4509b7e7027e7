// Stub (maker's library): names the element that holds a configuration class in its file.
using System;

namespace Lantedor.Configuration
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConfigurationClassAttribute : Attribute
    {
        public string DefaultName { get; set; }
    }
}
