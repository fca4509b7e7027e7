// Stub (maker's library): ties a field of an SDK-side enum to the value of the internal enum it stands for;
// EnumerationConverter reads it.
using System;

namespace Lantedor.Sdk
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumerationConverterAttribute : Attribute
    {
        public EnumerationConverterAttribute(object internalValue)
        {
            InternalValue = (Enum)internalValue;
        }

        public Enum InternalValue { get; private set; }
    }
}
