/*
 * Keeps one service container per session id for each TService, loading the service through the
 * hosting context on Create and unloading it on Remove or Clean. A null access mode gives
 * unsynchronized access, while true or false goes through the container's reader/writer hold. All
 * operations serialize on SyncRoot.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Media.Extension.Contract;

namespace Lantedor.Sdk.Media.Extension.Common
{
    internal static class ServiceRepository<TService> where TService : class, IMediaExtension
    {
        /// <summary>
        /// Being static in a generic class, each closed TService has its own dictionary, keyed by
        /// the hosting context's SessionId.
        /// </summary>
        private static readonly Dictionary<string, ServiceContainer<TService>> Repository = new Dictionary<string, ServiceContainer<TService>>();
        private static readonly object SyncRoot = new object();

        public static void Clean()
        {
            lock (SyncRoot)
            {
                var keys = Repository.Keys.ToArray();

                foreach (var key in keys)
                {
                    // Remove takes SyncRoot again, which does not block because Monitor locks are
                    // reentrant; the keys were copied first because Remove changes the dictionary.
                    Remove(key);
                }
            }
        }

        public static TService Create(IHostingContext hostingContext)
        {
            lock (SyncRoot)
            {
                // Always remove any instance bound to this context id in case it slipped 
                Remove(hostingContext);

                var service = (TService)hostingContext.Load(typeof(TService));
                var container = new ServiceContainer<TService>(service, hostingContext);

                // Add the new instance
                Repository[hostingContext.SessionId] = container;

                return service;
            }
        }

        public static IServiceAccess<TService> GetAccess(IHostingContext hostingContext)
        {
            return GetAccess(hostingContext, null);
        }

        public static IServiceAccess<TService> GetAccess(IHostingContext hostingContext, bool? readonlyAccess)
        {
            lock (SyncRoot)
            {
                ServiceContainer<TService> container;

                if (!Repository.TryGetValue(hostingContext.SessionId, out container))
                {
                    // Returns null when no service was created for this session, so callers must
                    // check before using the access.
                    return null;
                }

                if (readonlyAccess == null)
                {
                    return container.GetFreeAccess();
                }

                // The access constructor calls Hold, which can wait, and it waits while SyncRoot
                // is held, so other calls on this repository for the same TService wait too.
                return container.GetAccess(readonlyAccess.Value);
            }
        }

        public static IServiceAccess<TService> GetReadAccess(IHostingContext hostingContext)
        {
            return GetAccess(hostingContext, true);
        }

        public static IServiceAccess<TService> GetWriteAccess(IHostingContext hostingContext)
        {
            return GetAccess(hostingContext, false);
        }

        public static void Remove(IHostingContext hostingContext)
        {
            Remove(hostingContext.SessionId);
        }

        private static void Remove(string sessionName)
        {
            lock (SyncRoot)
            {
                ServiceContainer<TService> container;

                if (!Repository.TryGetValue(sessionName, out container))
                {
                    return;
                }

                // Unloaded through the context that loaded it, before Dispose clears the
                // container's references to both.
                container.HostingContext.Unload(container.Service);
                container.Dispose();

                Repository.Remove(sessionName);
            }
        }
    }
}
