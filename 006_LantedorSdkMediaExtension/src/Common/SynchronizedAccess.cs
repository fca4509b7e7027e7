/*
 * Wraps one reader or writer hold on a service container: the constructor blocks in Hold until
 * access is granted, and the first Dispose calls Free.
 */
using System;

namespace Lantedor.Sdk.Media.Extension.Common
{
    internal class SynchronizedAccess<TService> : IServiceAccess<TService> where TService : class, IMediaExtension
    {
        private bool m_isDisposed;
        
        private readonly bool m_isReadOnly;
        private readonly ServiceContainer<TService> m_serviceContainer;

        public TService Service { get; private set; }

        internal SynchronizedAccess(TService service, ServiceContainer<TService> serviceContainer, bool isReadOnly)
        {
            m_serviceContainer = serviceContainer;
            m_isReadOnly = isReadOnly;

            Service = service;

            serviceContainer.Hold(isReadOnly);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The flag makes a second Dispose skip Free, so a reader is not counted off twice and
            // the writer lock is not exited twice.
            if (!m_isDisposed)
            {
                if (disposing)
                {
                    m_serviceContainer.Free(m_isReadOnly);
                }

                m_isDisposed = true;
            }
        }
    }
}
