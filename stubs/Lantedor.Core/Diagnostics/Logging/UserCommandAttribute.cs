// Stub (maker's library): marks a method as a debug-console command of the given group; the console finds it by reflection.
using System;

namespace Lantedor.Diagnostics.Logging
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class UserCommandAttribute : Attribute
    {
        public UserCommandAttribute(string group)
        {
            Group = group;
        }

        public string Group { get; }
    }
}
