// Stub (maker's library): converts between an SDK-side enum, whose fields carry [EnumerationConverter(internal
// value)], and the internal enum. A value that is no single field is converted flag by flag; where no field
// says, the number is kept.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Lantedor.Sdk
{
    public static class EnumerationConverter<T> where T : struct
    {
        /// <summary>Converts an SDK-side value (its enum carries the attributes) to the internal enum T.</summary>
        public static T ConvertToInternal(Enum value)
        {
            var pairs = Pairs(value.GetType());
            return Convert(value, pairs, false);
        }

        /// <summary>Converts an internal value to the SDK-side enum T (which carries the attributes).</summary>
        public static T ConvertToExternal(Enum value)
        {
            var pairs = Pairs(typeof(T));
            return Convert(value, pairs, true);
        }

        private static T Convert(Enum value, List<KeyValuePair<long, long>> pairs, bool toExternal)
        {
            long number = System.Convert.ToInt64(value);
            long result = 0;
            bool found = false;
            foreach (var pair in pairs)
            {
                long from = toExternal ? pair.Value : pair.Key;
                long to = toExternal ? pair.Key : pair.Value;
                if (from == number)
                {
                    return (T)Enum.ToObject(typeof(T), to);
                }

                if (from != 0 && (number & from) == from)
                {
                    result |= to;
                    found = true;
                }
            }

            return (T)Enum.ToObject(typeof(T), found ? result : number);
        }

        private static List<KeyValuePair<long, long>> Pairs(Type externalType)
        {
            var pairs = new List<KeyValuePair<long, long>>();
            foreach (FieldInfo field in externalType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var attribute = (EnumerationConverterAttribute)Attribute.GetCustomAttribute(field, typeof(EnumerationConverterAttribute));
                if (attribute != null)
                {
                    pairs.Add(new KeyValuePair<long, long>(System.Convert.ToInt64(field.GetValue(null)), System.Convert.ToInt64(attribute.InternalValue)));
                }
            }

            return pairs;
        }
    }
}
