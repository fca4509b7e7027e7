// Stub (maker's library): a service domain, in process: creates services by type under a name, finds and destroys them.
using System;
using System.Collections.Generic;

namespace Lantedor.ServiceModel.Publishing
{
    public class ServiceDomain
    {
        private readonly Dictionary<string, object> m_services = new Dictionary<string, object>();

        public ServiceDomain(string serviceDomainId)
        {
            ServiceDomainId = serviceDomainId;
        }

        public string ServiceDomainId { get; private set; }

        public bool ServiceExists(string serviceName)
        {
            lock (m_services)
            {
                return m_services.ContainsKey(serviceName);
            }
        }

        /// <summary>Creates a service of the type (given the argument when not null) and holds it under the name.</summary>
        public object CreateService(Type serviceType, string serviceName, object argument)
        {
            object service = argument == null ? Activator.CreateInstance(serviceType, true) : Activator.CreateInstance(serviceType, argument);
            var published = service as LantedorService;
            if (published != null)
            {
                published.ServiceDomain = this;
                published.ServiceName = serviceName;
            }

            lock (m_services)
            {
                m_services.Add(serviceName, service);
            }

            return service;
        }

        public void DestroyService(string serviceName)
        {
            object service;
            lock (m_services)
            {
                if (!m_services.TryGetValue(serviceName, out service))
                {
                    throw new ServiceNotFoundException(serviceName);
                }

                m_services.Remove(serviceName);
            }

            var disposable = service as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}
