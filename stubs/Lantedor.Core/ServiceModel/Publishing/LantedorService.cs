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

        protected ILogger ServiceLogger => m_serviceLogger ?? (m_serviceLogger = GlobalLogManager.CreateInstanceLogger(this));

        internal event EventHandler ServiceLost;

        /// <summary>The domain the service runs in, and its id there (set when the domain registers it).</summary>
        public ServiceDomain ServiceDomain { get; internal set; }

        public string ServiceId { get; internal set; }

        /// <summary>Ends the service: its domain destroys it (or it is disposed when it runs in none).</summary>
        public void AutoDestroy()
        {
            if (ServiceDomain != null && ServiceDomain.ServiceExists(ServiceId))
            {
                ServiceDomain.DestroyService(ServiceId);
            }
            else
            {
                Dispose();
            }
        }

        protected virtual void OnDispose()
        {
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
