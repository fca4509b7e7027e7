/*
 * Counts concurrent readers and grants one exclusive writer at a time over one service bound to a
 * hosting context. SynchronizedAccess calls Hold when built and Free when disposed, so each access
 * object brackets one hold. m_accessLock guards the flag and counter, while m_writerLock stays
 * entered by the writer for its whole hold so that others can block on it. Dispose resets both and
 * drops the service and context references.
 */
using System;
using System.Threading;
using Lantedor.Sdk.Media.Extension.Contract;

namespace Lantedor.Sdk.Media.Extension.Common
{
    internal class ServiceContainer<TService> : IDisposable where TService : class, IMediaExtension
    {
        internal IHostingContext HostingContext { get; private set; }

        internal TService Service { get; private set; }

        private readonly object m_accessLock = new object();
        private readonly object m_writerLock = new object();
        /// <summary>
        /// True from a writer's grant in Hold until its Free; while it is set, new readers and
        /// writers both wait.
        /// </summary>
        private bool m_isExclusivelyLocked;
        private int m_concurrentReadCount;
        private bool m_isDisposed;

        internal ServiceContainer(TService service, IHostingContext hostingContext)
        {
            Service = service;
            HostingContext = hostingContext;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!m_isDisposed)
            {
                lock (m_accessLock)
                {
                    m_isDisposed = true;

                    if (disposing)
                    {
                        m_concurrentReadCount = 0;
                        m_isExclusivelyLocked = false;

                        HostingContext = null;
                        Service = null;
                    }
                }
            }
        }

        internal void Free(bool readOnly)
        {
            lock (m_accessLock)
            {
                if (readOnly)
                {
                    // Extra frees are clamped: after Dispose resets the count to 0, a reader's
                    // later Free would give -1 and is set back to 0.
                    m_concurrentReadCount--;

                    if (m_concurrentReadCount < 0)
                    {
                        m_concurrentReadCount = 0;
                    }
                }
                else
                {
                    m_isExclusivelyLocked = false;

                    try
                    {
                        // The writer lock is still held from Hold, so this Exit must run on the
                        // thread that called Hold(false); PulseAll comes first because Monitor
                        // requires the lock to be owned.
                        Monitor.PulseAll(m_writerLock);
                    }
                    finally
                    {
                        Monitor.Exit(m_writerLock);
                    }
                }
            }
        }

        internal IServiceAccess<TService> GetAccess(bool isReadOnly)
        {
            return new SynchronizedAccess<TService>(Service, this, isReadOnly);
        }

        internal IServiceAccess<TService> GetFreeAccess()
        {
            return new SharedAccess<TService>(Service);
        }

        internal void Hold(bool readOnly)
        {
            while (true)
            {
                lock (m_accessLock)
                {
                    if (!m_isExclusivelyLocked)
                    {
                        if (readOnly)
                        {
                            m_concurrentReadCount++;
                            return;
                        }

                        // A writer is granted only when no readers are counted; with two readers
                        // holding, it waits until both have called Free.
                        if (m_concurrentReadCount == 0)
                        {
                            m_isExclusivelyLocked = true;
                            // Entered while m_accessLock is held and kept after return, so the
                            // writer owns it until Free and later callers block on it in the retry
                            // path below.
                            Monitor.Enter(m_writerLock);
                            return;
                        }
                    }
                }

                // Entering m_writerLock here waits for the current writer; it is released before the
                // retry so the retry can take it again when granting a writer.
                var lockTaken = false;

                // This needs to be outside of the lock to avoid deadlock and maximize concurrency.
                Monitor.Enter(m_writerLock, ref lockTaken);

                if (lockTaken)
                {
                    Monitor.Exit(m_writerLock);
                }
            }
        }
    }
}
