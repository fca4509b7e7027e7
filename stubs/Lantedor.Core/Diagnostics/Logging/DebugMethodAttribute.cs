// Stub (maker's library): the description a debug console shows for a command method.
using System;

namespace Lantedor.Diagnostics.Logging
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DebugMethodAttribute : Attribute
    {
        public string Description { get; set; }
        public string DisplayName { get; set; }
    }
}
