// Stub (maker's library): holds a service created in a service domain with its id, its domain's name and the
// proxy of that domain; disposing it lets the service go.
using System;

namespace Lantedor.ServiceModel.Publishing.Core
{
    public class ServiceWrapper<T> : IDisposable where T : class
    {
        public ServiceWrapper(T service, string serviceName, string processName, ServiceDomainProxy serviceDomainProxy)
        {
            Service = service;
            ServiceName = serviceName;
            ProcessName = processName;
            ServiceDomainProxy = serviceDomainProxy;
        }

        public T Service { get; private set; }
        public string ServiceName { get; private set; }
        public string ProcessName { get; private set; }
        public ServiceDomainProxy ServiceDomainProxy { get; private set; }

        public void Dispose()
        {
            Service = null;
            ServiceDomainProxy = null;
        }
    }
}
