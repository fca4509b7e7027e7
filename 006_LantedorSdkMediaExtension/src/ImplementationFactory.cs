/*
 * Creates implementation objects for a requested interface by pairing two assemblies through
 * reflection: an implementation class found in one assembly is constructed around a client object
 * found in the other. The first request for an interface scans both assemblies, builds creation
 * delegates and caches them. Later requests for the same interface call the cached delegate, which
 * builds fresh instances each time. A null result means the implementation assembly has no class
 * implementing the interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Lantedor.Sdk.Media.Extension
{
  internal class ImplementationFactory : IImplementationFactory
  {
    private readonly Assembly m_clientAssembly;
    private readonly Dictionary<Type, Func<object>> m_createClientInstanceDictionary = new Dictionary<Type, Func<object>>();
    private readonly Assembly m_implentationAssembly;
    private readonly Dictionary<Type, Func<object>> m_createImplInstanceDictionary = new Dictionary<Type, Func<object>>();

    public ImplementationFactory(Assembly clientAssembly, Assembly implentationAssembly)
    {
      m_clientAssembly = clientAssembly;
      m_implentationAssembly = implentationAssembly;
    }

    public T Create<T>(params object[] paramArray) where T : class
    {
      Type typeToCreate = typeof(T);
      // The as-cast yields null if the created object is not a T.
      return Create(typeToCreate, paramArray) as T;
    }

    public object Create(Type implementationType, params object[] paramArray)
    {
      Func<object> createImplementationFunc;
      if (m_createImplInstanceDictionary.TryGetValue(implementationType, out createImplementationFunc))
      {
        return createImplementationFunc();
      }

      // Only the first type implementing the interface is used, and its InterfaceWrapperAttribute
      // names the client interface to look for.
      var implentationClass = m_implentationAssembly.GetTypes().Where(t => t.GetInterfaces().Contains(implementationType)).FirstOrDefault();
      if (implentationClass == null) return null;

      var attribute = (Sdk.BridgeGenerator.Attributes.InterfaceWrapperAttribute)Attribute.GetCustomAttribute(implentationClass, typeof(Sdk.BridgeGenerator.Attributes.InterfaceWrapperAttribute));

      // First throws if no client type implements the wrapped interface with a public
      // parameterless constructor.
      var clientInstance = m_clientAssembly.GetTypes()
                                           .Where(t => t.GetInterfaces().Contains(attribute.WrappedInterface) && t.GetConstructor(Type.EmptyTypes) != null)
                                           .First();

      Func<object> createClientFunc = () => Activator.CreateInstance(clientInstance);

      var implementationFoundType = m_implentationAssembly.GetTypes()
                                                      .Where(t => t.GetInterfaces().Contains(implementationType)
                                                                  && t.GetConstructor(new[] { attribute.WrappedInterface }) != null)
                                                      .First();
      // Each call makes a new client object and passes it to the implementation constructor that
      // takes the wrapped interface.
      createImplementationFunc = () => Activator.CreateInstance(implementationFoundType, createClientFunc());

      var instance = createImplementationFunc();
      // Delegates are cached only when the first creation yields an object, so an unfinished
      // attempt is redone from scratch on the next request.
      if (instance != null)
      {
        m_createClientInstanceDictionary.Add(implementationType, createClientFunc);
        m_createImplInstanceDictionary.Add(implementationType, createImplementationFunc);
        return instance;
      }
      
      return null;
    }
  }
}
