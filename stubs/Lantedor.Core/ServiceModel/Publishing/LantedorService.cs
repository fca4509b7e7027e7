// Stub (maker's library): base of a service published through a ServicePortal; disposing it ends the service,
// and the proxies that subscribed through ServiceProxy.SubscribeServiceLost are told the service is lost.
using System;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.ServiceModel.Publishing
{
    public abstract class LantedorService : IDisposable
    {
        private ILogger m_serviceLogger;

        public bool IsDisposed { get; private set; }

        /// <summary>The domain that created this service and holds it under ServiceName (null when created directly).</summary>
        public ServiceDomain ServiceDomain { get; internal set; }

        public string ServiceName { get; internal set; }

        protected ILogger ServiceLogger => m_serviceLogger ?? (m_serviceLogger = GlobalLogManager.CreateInstanceLogger(this));

        internal event EventHandler ServiceLost;

        /// <summary>The service's name in its domain.</summary>
        public string ServiceId => ServiceName;

        protected virtual void OnDispose()
        {
        }

        /// <summary>Ends this service: its domain destroys it, or it disposes itself when it has no domain.</summary>
        public void AutoDestroy()
        {
            if (ServiceDomain != null && ServiceDomain.ServiceExists(ServiceName))
            {
                ServiceDomain.DestroyService(ServiceName);
            }
            else
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            OnDispose();
            ServiceLost?.Invoke(this, EventArgs.Empty);
            m_serviceLogger?.Dispose();
        }
    }
}
