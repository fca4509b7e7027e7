// Stub (maker's library): a service that its domain does not hold (any more).
using System;

namespace Lantedor.ServiceModel
{
    [Serializable]
    public class ServiceNotFoundException : Exception
    {
        public ServiceNotFoundException(string serviceName)
            : base("Service not found: " + serviceName)
        {
        }
    }
}
