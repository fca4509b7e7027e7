// Stub (maker's library): marks a data contract that the backward-compatibility check of the serializer skips.
using System;

namespace Lantedor.Serialization
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BackwardCompatibilityIgnoreAttribute : Attribute
    {
        public BackwardCompatibilityIgnoreAttribute(bool ignore)
        {
            Ignore = ignore;
        }

        public bool Ignore { get; }
    }
}
