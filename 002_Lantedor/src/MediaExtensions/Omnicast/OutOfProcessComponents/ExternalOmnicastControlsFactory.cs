/*
 * Creates Omnicast services (audio recorder, PTZ manager, exporter) either in the current
 * process's default service domain or in a separate service domain. By default the separate domain
 * is used only when running as a 64-bit process. One out-of-process domain is shared by all
 * callers and guarded by StaticLock; it is created lazily on the first out-of-process request and
 * replaced whenever its proxy reports it lost, after which CurrentServiceDomainLost subscribers
 * are notified. Each created service gets a fresh GUID id, which callers hand back to
 * ReleaseService so it can be destroyed in whichever domain holds it.
 */
using System;
using Lantedor.Diagnostics.Logging;
using Lantedor.MediaExtensions.Omnicast.ActiveX;
using Lantedor.ServiceModel;
using Lantedor.ServiceModel.Publishing;
using Lantedor.ServiceModel.Publishing.Core;
using Lantedor.Threading;

namespace Lantedor.MediaExtensions.Omnicast.OutOfProcessComponents
{
    internal class ExternalOmnicastControlsFactory
    {


        /// <summary>
        /// Sets the default service host
        /// </summary>
        static ExternalOmnicastControlsFactory()
        {
            // Reuses a service host installed globally elsewhere if there is one, otherwise
            // installs a new one; CreateService and CleanupResources use ServiceHost without a
            // null check, so it must be set here.
            if (!GlobalServiceHost.IsServiceHostProxySet)
            {
                GlobalServiceHost.SetServiceHost(new ServiceHost());
            }

            ServiceHost = GlobalServiceHost.ServiceHost;
        }

        /// <summary>
        /// Gets or sets the class logger.
        /// </summary>
        /// <value>The class logger.</value>
        protected static ILogger ClassLogger { get; set; } = GlobalLogManager.GetClassLogger(typeof(ExternalOmnicastControlsFactory));

        /// <summary>
        /// Gets or sets the service host.
        /// </summary>
        /// <value>The service host.</value>
        protected static ServiceHost ServiceHost { get; set; }

        /// <summary>
        /// Gets or sets the worker thread.
        /// </summary>
        /// <value>The worker thread.</value>
        protected static WorkerThread WorkerThread { get; set; }

        /// <summary>
        /// Fixed value handed to every CreateServiceDomain call, unlike s_processName, which is a
        /// new unique domain name each time a domain is created.
        /// </summary>
        private static readonly string ServicesProcessNameToUse = "Lantedor.OmnicastMediaComponent";

        /// <summary>
        /// Default for the overloads that take no outOfProcess flag: a 32-bit process hosts the
        /// services in its own default domain.
        /// </summary>
        public static bool CreateOutOfProcess => Environment.Is64BitProcess;

        /// <summary>
        /// StaticLock serialises creation and replacement of the shared domain, so s_processName
        /// and s_serviceDomainProxy change together.
        /// </summary>
        private static readonly object StaticLock = new object();
        private static string s_processName;
        private static ServiceDomainProxy s_serviceDomainProxy;

        /// <summary>
        /// Occurs when the current service domain is lost.
        /// </summary>
        public static event EventHandler CurrentServiceDomainLost;

        /// <summary>
        /// Unhooks and drops the dead proxy, then creates a replacement under the lock; the public
        /// event is raised only after the lock is released.
        /// </summary>
        private static void OnServiceDomainLost(object sender, EventArgs e)
        {
            lock (StaticLock)
            {
                s_serviceDomainProxy.ServiceDomainLost -= OnServiceDomainLost;
                s_serviceDomainProxy = null;

                ClassLogger.TraceInformation("A service domain was destroyed. Creating a new one.");
                CreateServiceDomain();
            }

            InvokeCurrentServiceDomainLost(e);
        }

        /// <summary>
        /// Runs without StaticLock and leaves s_processName and s_serviceDomainProxy set; unhooking
        /// first means a loss notification caused by the destroy no longer reaches
        /// OnServiceDomainLost, which would build a new domain.
        /// </summary>
        public static void CleanupResources()
        {
            if (s_serviceDomainProxy != null)
            {
                s_serviceDomainProxy.ServiceDomainLost -= OnServiceDomainLost;
                try
                {
                    ServiceHost.DestroyServiceDomain(s_processName);
                }
                catch (Exception e)
                {
                    ClassLogger.TraceError(e, "An error occurred while trying to destroy the omnicast controls service domain.");
                }
            }

            GxControlsSupplier.Instance.CleanupResources();
        }

        /// <summary>
        /// Overloads without outOfProcess use CreateOutOfProcess; the returned serviceId is the key
        /// ReleaseService expects later.
        /// </summary>
        public static IOmnicastAudioRecorder GetAudioRecorder(out string serviceId)
        {
            return GetAudioRecorder(out serviceId, CreateOutOfProcess);
        }

        public static IOmnicastAudioRecorder GetAudioRecorder(out string serviceId, bool outOfProcess)
        {
            return CreateService<OmnicastAudioRecorder, IOmnicastAudioRecorder>(outOfProcess, out serviceId);
        }

        public static IOmnicastPtzManager GetOmnicastPtzManager(out string serviceId, bool outOfProcess)
        {
            return CreateService<OmnicastPtzManager, IOmnicastPtzManager>(outOfProcess, out serviceId);
        }

        public static IOmnicastPtzManager GetOmnicastPtzManager(out string serviceId)
        {
            return GetOmnicastPtzManager(out serviceId, CreateOutOfProcess);
        }

        public static IOmnicastExporter GetExporter(out string serviceId)
        {
            return GetExporter(out serviceId, CreateOutOfProcess);
        }

        public static IOmnicastExporter GetExporter(out string serviceId, bool outOfProcess)
        {
            return CreateService<OmnicastExporter, IOmnicastExporter>(outOfProcess, out serviceId);
        }

        /// <summary>
        /// Releases the service
        /// </summary>
        /// <param name="serviceId">The id of the service to destroy</param>
        public static void ReleaseService(string serviceId)
        {
            try
            {
                // Looks in the out-of-process domain first, then the default domain; an id found
                // in neither is ignored, and a missing domain is tolerated by the empty catch.
                if (s_serviceDomainProxy != null && s_serviceDomainProxy.ServiceExists(serviceId))
                {
                    s_serviceDomainProxy.DestroyService(serviceId);
                }
                else if (ServiceHost != null && ServiceHost.DefaultServiceDomain.ServiceExists(serviceId))
                {
                    ServiceHost.DefaultServiceDomain.DestroyService(serviceId);
                }
            }
            catch (ServiceDomainNotFoundException)
            {
            }
        }

        /// <summary>
        /// For example, the first call with outOfProcess true finds no domain name, creates the
        /// domain, makes a GUID id and asks the proxy to build TClass remotely. Any failure there
        /// unhooks and quietly destroys the old domain, builds a new one and retries once with a
        /// new id; a second failure reaches the caller. With outOfProcess false, or no proxy,
        /// TClass is built and registered locally.
        /// </summary>
        private static TInterface CreateService<TClass, TInterface>(bool outOfProcess, out string serviceId)
            where TClass : LantedorService, TInterface, new()
            where TInterface : class
        {
            lock (StaticLock)
            {
                // A name left by an earlier attempt, even a failed one, skips this, so the proxy
                // null check below decides the path.
                if (outOfProcess && string.IsNullOrEmpty(s_processName))
                {
                    CreateServiceDomain();
                }

                serviceId = Guid.NewGuid().ToString();
                if (outOfProcess && s_serviceDomainProxy != null)
                {
                    try
                    {
                        return s_serviceDomainProxy.CreateService<TClass, TInterface>(serviceId);
                    }
                    catch (Exception e)
                    {
                        if (e is ServiceDomainNotFoundException)
                        {
                            ClassLogger.TraceInformation("Service domain was lost for an unknown reason. We will create another service domain");
                        }
                        else
                        {
                            ClassLogger.TraceInformation(e, "Exception while communicating with service in domain {0}. We will create another service domain.", s_processName);
                        }

                        s_serviceDomainProxy.ServiceDomainLost -= OnServiceDomainLost;

                        DestroyServiceDomainSafe();
                        CreateServiceDomain();

                        // The retry gets a new id, and the caller receives this one through the
                        // out parameter rather than the one from the failed attempt.
                        serviceId = Guid.NewGuid().ToString();
                        return s_serviceDomainProxy.CreateService<TClass, TInterface>(serviceId);
                    }
                }
            }

            // Reached when outOfProcess is false or no domain proxy exists; registration happens
            // outside the lock.
            var localService = new TClass();
            ServiceHost.DefaultServiceDomain.RegisterService(serviceId, localService);
            return localService;
        }

        /// <summary>
        /// Errors are discarded so that a domain that can no longer be destroyed does not stop the
        /// replacement from being created.
        /// </summary>
        private static void DestroyServiceDomainSafe()
        {
            try
            {
                ServiceHost.DestroyServiceDomain(s_processName);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Each call makes a new unique domain name. The proxy is hooked to OnServiceDomainLost
        /// only after both creation steps succeed; on failure the error is only logged and
        /// s_serviceDomainProxy keeps whatever value it had.
        /// </summary>
        private static void CreateServiceDomain()
        {
            s_processName = "LantedorOmnicastFederatedComponents_" + Guid.NewGuid();
            try
            {
                ServiceHost.CreateServiceDomain(
                        AssemblySet.DefaultId, s_processName, LoadingStrategyType.LeastLoaded, 
                        ServicesProcessNameToUse);

                // The proxy path is the domain name prefixed with "/", for example
                // "/LantedorOmnicastFederatedComponents_<guid>".
                s_serviceDomainProxy = ServiceHost.DefaultServicePortal.CreateServiceDomainProxy("/" + s_processName);
                s_serviceDomainProxy.ServiceDomainLost += OnServiceDomainLost;

            }
            catch (Exception ex)
            {
                ClassLogger.TraceError(ex, "An error occurred while creating a service domain.");
            }
        }

        private static void InvokeCurrentServiceDomainLost(EventArgs e)
        {
            // Copying the delegate first keeps a concurrent unsubscribe from emptying it between
            // the check and the call; the sender is null because the event is static.
            var handler = CurrentServiceDomainLost;
            if (handler != null)
            {
                handler(null, e);
            }
        }

    }
}
