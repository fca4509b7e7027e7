// Stub (maker's library): a service domain, in process: creates services by type under a name, finds and destroys them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.ServiceModel.Publishing
{
    public class ServiceDomain
    {
        private readonly Dictionary<string, object> m_services = new Dictionary<string, object>();

        private readonly ServiceHost m_host;

        public ServiceDomain(string serviceDomainId)
        {
            ServiceDomainId = serviceDomainId;
        }

        internal ServiceDomain(ServiceHost host, string serviceDomainId)
            : this(serviceDomainId)
        {
            m_host = host;
        }

        /// <summary>Raised when the host destroys the domain (its process ends).</summary>
        internal event EventHandler Destroyed;

        public bool IsDestroyed { get; private set; }

        /// <summary>Holds a service made elsewhere under the name.</summary>
        public void RegisterService(string serviceName, LantedorService service)
        {
            CheckAlive();
            lock (m_services)
            {
                m_services.Add(serviceName, service);
            }
            service.ServiceDomain = this;
            service.ServiceName = serviceName;
        }

        /// <summary>Ends the whole domain through its host, as its process would end.</summary>
        public void AutoDestroy()
        {
            m_host.DestroyServiceDomain(ServiceDomainId);
        }

        internal void Destroy()
        {
            List<object> services;
            lock (m_services)
            {
                services = new List<object>(m_services.Values);
                m_services.Clear();
            }
            IsDestroyed = true;
            foreach (IDisposable service in services.OfType<IDisposable>())
            {
                service.Dispose();
            }
            Destroyed?.Invoke(this, EventArgs.Empty);
        }

        internal void CheckAlive()
        {
            if (IsDestroyed)
            {
                throw new ServiceDomainNotFoundException(ServiceDomainId);
            }
        }

        public string ServiceDomainId { get; private set; }

        public bool ServiceExists(string serviceName)
        {
            CheckAlive();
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
            CheckAlive();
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
