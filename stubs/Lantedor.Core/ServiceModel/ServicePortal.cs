// Stub (maker's library): an in-process service portal: services are published under a URI and a proxy
// to a live one is the service itself.
using System;
using System.Collections.Generic;
using Lantedor.ServiceModel.Publishing;

namespace Lantedor.ServiceModel
{
    public class ServicePortal : IServicePortal
    {
        private readonly Dictionary<string, LantedorService> m_services = new Dictionary<string, LantedorService>();

        /// <summary>The host whose domains this portal reaches.</summary>
        internal ServiceHost Host { get; set; }

        /// <summary>A proxy to the domain at "/name" of the host.</summary>
        public ServiceDomainProxy CreateServiceDomainProxy(string path)
        {
            return new ServiceDomainProxy(Host.FindServiceDomain(path.TrimStart('/')));
        }

        public void PublishService(string uri, LantedorService service)
        {
            lock (m_services)
            {
                m_services[uri] = service;
            }
        }

        public T CreateServiceProxy<T>(string uri) where T : class
        {
            LantedorService service;
            lock (m_services)
            {
                m_services.TryGetValue(uri ?? string.Empty, out service);
            }
            if (service == null || service.IsDisposed)
            {
                throw new ServiceNotFoundException(uri);
            }
            return service as T ?? throw new InvalidCastException($"The service at {uri} is not a {typeof(T).Name}");
        }
    }
}
