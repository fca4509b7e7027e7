// Stub (maker's library): a service domain in process: the services registered or created in it by id. A
// domain the host destroys disposes its services, and its proxies then report it lost.
using System;
using System.Collections.Generic;
using Lantedor.ServiceModel.Publishing;

namespace Lantedor.ServiceModel
{
    public class ServiceDomain
    {
        private readonly Dictionary<string, LantedorService> m_services = new Dictionary<string, LantedorService>();
        private readonly ServiceHost m_host;

        internal ServiceDomain(ServiceHost host, string serviceDomainId)
        {
            m_host = host;
            ServiceDomainId = serviceDomainId;
        }

        internal event EventHandler Destroyed;

        public string ServiceDomainId { get; private set; }

        public bool IsDestroyed { get; private set; }

        public void RegisterService(string serviceId, LantedorService service)
        {
            CheckAlive();
            lock (m_services)
            {
                m_services.Add(serviceId, service);
            }
            service.ServiceDomain = this;
            service.ServiceId = serviceId;
        }

        public object CreateService(Type serviceType, string serviceId, object[] arguments)
        {
            var service = (LantedorService)Activator.CreateInstance(serviceType, arguments ?? new object[0]);
            RegisterService(serviceId, service);
            return service;
        }

        public bool ServiceExists(string serviceId)
        {
            CheckAlive();
            lock (m_services)
            {
                return m_services.ContainsKey(serviceId);
            }
        }

        public void DestroyService(string serviceId)
        {
            CheckAlive();
            LantedorService service;
            lock (m_services)
            {
                if (!m_services.TryGetValue(serviceId, out service))
                {
                    throw new InvalidOperationException("No service " + serviceId + " in domain " + ServiceDomainId);
                }
                m_services.Remove(serviceId);
            }
            service.Dispose();
        }

        /// <summary>Ends the whole domain, as its process would end.</summary>
        public void AutoDestroy()
        {
            m_host.DestroyServiceDomain(ServiceDomainId);
        }

        internal void Destroy()
        {
            List<LantedorService> services;
            lock (m_services)
            {
                services = new List<LantedorService>(m_services.Values);
                m_services.Clear();
            }
            IsDestroyed = true;
            foreach (LantedorService service in services)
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
    }
}
