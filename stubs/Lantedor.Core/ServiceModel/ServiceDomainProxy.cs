// Stub (maker's library): the proxy through which services are created in another service domain; it tells
// when that domain is lost, and then every call throws ServiceDomainNotFoundException.
using System;
using Lantedor.ServiceModel.Publishing;

namespace Lantedor.ServiceModel
{
    public class ServiceDomainProxy
    {
        private readonly ServiceDomain m_domain;

        internal ServiceDomainProxy(ServiceDomain domain)
        {
            m_domain = domain;
            m_domain.Destroyed += (sender, e) => ServiceDomainLost?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler ServiceDomainLost;

        public TInterface CreateService<TClass, TInterface>(string serviceId)
            where TClass : LantedorService, TInterface, new()
            where TInterface : class
        {
            var service = new TClass();
            m_domain.RegisterService(serviceId, service);
            return service;
        }

        public bool ServiceExists(string serviceId)
        {
            return m_domain.ServiceExists(serviceId);
        }

        public void DestroyService(string serviceId)
        {
            m_domain.DestroyService(serviceId);
        }
    }
}
