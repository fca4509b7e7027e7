// Stub (maker's library): derives the platform capabilities of type T from extension capability flags: each
// flag set in the value adds the T flags its enum field carries in [ExtensionCapability].
using System;
using System.Reflection;

namespace Lantedor.Media.MediaExtensions
{
    public static class ExtensionCapabilityConverter
    {
        public static T Convert<T>(Enum extensionCapabilities) where T : struct
        {
            long value = System.Convert.ToInt64(extensionCapabilities);
            long result = 0;
            foreach (FieldInfo field in extensionCapabilities.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                long flag = System.Convert.ToInt64(field.GetValue(null));
                if (flag == 0 || (value & flag) != flag)
                {
                    continue;
                }

                foreach (ExtensionCapabilityAttribute attribute in field.GetCustomAttributes(typeof(ExtensionCapabilityAttribute), false))
                {
                    if (attribute.Capability is T)
                    {
                        result |= System.Convert.ToInt64(attribute.Capability);
                    }
                }
            }

            return (T)Enum.ToObject(typeof(T), result);
        }
    }
}
