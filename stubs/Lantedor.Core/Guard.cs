// Stub (maker's library): argument checks that throw.
using System;
using System.Collections;

namespace Lantedor
{
    public static class Guard
    {
        public static void ArgumentNotNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public static void ArgumentNotNullOrEmpty(IEnumerable value, string name)
        {
            ArgumentNotNull(value, name);
            if (!value.GetEnumerator().MoveNext())
            {
                throw new ArgumentException("Value cannot be empty.", name);
            }
        }

        public static void NotEmptyGuid(Guid value, string name)
        {
            if (value == Guid.Empty)
            {
                throw new ArgumentException("Value cannot be an empty Guid.", name);
            }
        }
    }
}
