// Stub (maker's library): the service host in process: a default domain, and further domains created by name
// (each stands for a separate process) and destroyed by name.
using System;
using Lantedor.ServiceModel.Publishing;
using System.Collections.Generic;

namespace Lantedor.ServiceModel
{
    public enum AssemblySet
    {
        DefaultId,
    }

    public enum LoadingStrategyType
    {
        SeparateLocalDomain,
        LeastLoaded,
    }

    public class ServiceHost
    {
        private readonly Dictionary<string, ServiceDomain> m_domains = new Dictionary<string, ServiceDomain>();

        public ServiceHost()
        {
            DefaultServiceDomain = new ServiceDomain(this, "Default");
            DefaultServicePortal = new ServicePortal { Host = this };
        }

        public ServiceDomain DefaultServiceDomain { get; private set; }

        public ServicePortal DefaultServicePortal { get; private set; }

        public ServiceDomain CreateServiceDomain(AssemblySet assemblySet, string serviceDomainId, LoadingStrategyType loadingStrategy, string processName)
        {
            lock (m_domains)
            {
                var domain = new ServiceDomain(this, serviceDomainId);
                m_domains.Add(serviceDomainId, domain);
                return domain;
            }
        }

        public void DestroyServiceDomain(string serviceDomainId)
        {
            ServiceDomain domain;
            lock (m_domains)
            {
                if (serviceDomainId == null || !m_domains.TryGetValue(serviceDomainId, out domain))
                {
                    throw new ServiceDomainNotFoundException(serviceDomainId);
                }
                m_domains.Remove(serviceDomainId);
            }
            domain.Destroy();
        }

        internal ServiceDomain FindServiceDomain(string serviceDomainId)
        {
            lock (m_domains)
            {
                ServiceDomain domain;
                if (!m_domains.TryGetValue(serviceDomainId, out domain))
                {
                    throw new ServiceDomainNotFoundException(serviceDomainId);
                }
                return domain;
            }
        }
    }

    public class ServiceDomainNotFoundException : Exception
    {
        public ServiceDomainNotFoundException(string serviceDomainId)
            : base("The service domain " + serviceDomainId + " does not exist.")
        {
        }
    }
}
