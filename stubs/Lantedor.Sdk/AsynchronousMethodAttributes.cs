// Stub (maker's library): marks the Begin and End halves of an asynchronous extension method, by the method's name.
using System;

namespace Lantedor.Sdk
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class BeginAsynchronousMethodAttribute : Attribute
    {
        public BeginAsynchronousMethodAttribute(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class EndAsynchronousMethodAttribute : Attribute
    {
        public EndAsynchronousMethodAttribute(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; private set; }
    }
}
