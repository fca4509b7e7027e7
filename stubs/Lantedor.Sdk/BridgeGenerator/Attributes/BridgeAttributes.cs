// Stub (maker's library): the marks the maker's bridge generator reads: a member not to bridge, an interface
// member not to implement, and the interface an adapter class wraps.
using System;

namespace Lantedor.Sdk.BridgeGenerator.Attributes
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class DontBridgeAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DontImplementAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InterfaceWrapperAttribute : Attribute
    {
        public InterfaceWrapperAttribute(Type wrappedInterface)
        {
            WrappedInterface = wrappedInterface;
        }

        public Type WrappedInterface { get; private set; }
    }
}
