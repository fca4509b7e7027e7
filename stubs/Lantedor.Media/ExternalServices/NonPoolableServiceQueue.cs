// Stand-in (host): the queue of an external service pool whose services are not shared: it holds none, so every
// request gets a new service and every released one is destroyed.
using System;
using Lantedor.ServiceModel;

namespace Lantedor.Media.ExternalServices
{
    public class NonPoolableServiceQueue<T>
    {
        /// <summary>A held service the predicate accepts; none is held.</summary>
        public virtual ServiceWrapper<T> Take(Predicate<ServiceWrapper<T>> predicate)
        {
            return null;
        }

        /// <summary>Keeps a released service for reuse; returns false, as none is kept.</summary>
        public virtual bool Return(ServiceWrapper<T> wrapper)
        {
            return false;
        }
    }
}
