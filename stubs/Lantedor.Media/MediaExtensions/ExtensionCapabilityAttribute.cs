// Stub (maker's library): ties an extension member or an extension capability flag to a capability flag
// (of any capability enum); ExtensionCapabilityConverter reads it.
using System;

namespace Lantedor.Media.MediaExtensions
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class ExtensionCapabilityAttribute : Attribute
    {
        public ExtensionCapabilityAttribute(object capability)
        {
            Capability = (Enum)capability;
        }

        public Enum Capability { get; private set; }
    }
}
