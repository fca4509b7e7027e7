// Stub (maker's library): holds a service that a pool handed out; tells its holder when the service is lost
// (disposed); the pool's question whether the holder still uses it is an event the holder answers.
using System;
using Lantedor.ServiceModel.Publishing;

namespace Lantedor.ServiceModel
{
    public class ServiceWrapper<T> : IDisposable
    {
        /// <summary>Holds a service created in the domain that the proxy reaches (a process of its own), under its name.</summary>
        public ServiceWrapper(T service, string serviceName, string processName, ServiceDomainProxy serviceDomainProxy)
            : this(service)
        {
            ServiceName = serviceName;
            ServiceDomainProxy = serviceDomainProxy;
        }

        public string ServiceName { get; private set; }

        public ServiceDomainProxy ServiceDomainProxy { get; private set; }

        /// <summary>Lets the service go (it stays in its domain until destroyed there).</summary>
        public void Dispose()
        {
            Service = default(T);
            ServiceDomainProxy = null;
        }

        public ServiceWrapper(T service)
        {
            Service = service;
            var published = service as LantedorService;
            if (published != null)
            {
                published.ServiceLost += (sender, e) => ServiceLost?.Invoke(this, new ServiceLostEventArgs(published.ServiceName, "Service disposed"));
            }
        }

        public T Service { get; private set; }

        public event EventHandler ServiceLost;

        public event EventHandler<ServiceUsageEventArgs> RequestServiceUsage;
    }

    public class ServiceLostEventArgs : EventArgs
    {
        public ServiceLostEventArgs(string serviceUri, string reason)
        {
            ServiceUri = serviceUri;
            Reason = reason;
        }

        public string ServiceUri { get; private set; }

        public string Reason { get; private set; }
    }

    public class ServiceUsageEventArgs : EventArgs
    {
        public string Usage { get; private set; }

        public void SetUsage(string usage)
        {
            Usage = usage;
        }
    }
}
