// Stub (maker's library): helpers on a service proxy; in process, a proxy is its service.
using System;
using Lantedor.ServiceModel.Publishing;

namespace Lantedor.ServiceModel
{
    public static class ServiceProxy
    {
        /// <summary>In-process calls run on the caller's thread, so there is no request to time out.</summary>
        public static void SetRequestTimeout(object proxy, int milliseconds)
        {
        }

        public static void SubscribeServiceLost(object proxy, EventHandler handler)
        {
            if (proxy is LantedorService service)
            {
                service.ServiceLost += handler;
            }
        }

        public static void UnsubscribeServiceLost(object proxy, EventHandler handler)
        {
            if (proxy is LantedorService service)
            {
                service.ServiceLost -= handler;
            }
        }
    }
}
