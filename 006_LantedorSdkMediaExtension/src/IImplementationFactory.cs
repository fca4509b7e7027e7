/*
 * Creates instances either by generic type or by runtime type, forwarding a variable list of
 * arguments.
 */
using Lantedor.Sdk.BridgeGenerator.Attributes;

namespace Lantedor.Sdk.Media.Extension
{
    [DontBridge]
    internal interface IImplementationFactory
    {
        T Create<T>(params object[] paramArray) where T : class;
        object Create(System.Type implementationType, params object[] paramArray);
    }
}
