/*
 * Creates Omnicast player, audio recorder, PTZ and exporter services, either inside a separate
 * service domain or in the host's default domain. The separate domain is created lazily on first
 * out-of-process use. Its name and proxy live in static fields that StaticLock guards. Each
 * service is registered under a new GUID, which callers later pass to ReleaseService. When the
 * domain process is lost, a replacement domain is created and CurrentServiceDomainLost is raised.
 * GetPlayer also attaches a rendering coordinator that receives decoded frames over a named pipe.
 */
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Core.Handlers;
using Lantedor.ServiceModel;
using Lantedor.ServiceModel.Publishing;
using Lantedor.ServiceModel.Publishing.Core;
using System;
using Lantedor.Threading;
using Lantedor.Media.Extensions.Omnicast.ActiveX;
using Lantedor.Media.ExternalServices;
using Lantedor.Platform.Common;
using Lantedor.Media.IPC;

namespace Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents
{
    /// <summary>
    /// Wraps a player service together with the rendering coordinator that receives its decoded
    /// frames. Initialize must be called after construction, because RenderingCoordinator stays
    /// null until then.
    /// </summary>
    internal class OmnicastPlayerWrapper : ServiceWrapper<IOmnicastPlayer>
    {
        public IRenderingCoordinator RenderingCoordinator { get;
            private
            set; }

        public OmnicastPlayerWrapper(IOmnicastPlayer player, string serviceId, string processName, ServiceDomainProxy serviceDomainProxy)
            : base(player, serviceId, processName, serviceDomainProxy)
        {
        }

        internal void Initialize(IRenderingCoordinator renderingCoordinator)
        {
            this.RenderingCoordinator = renderingCoordinator;
        }
    }

    /// <summary>
    /// Handles the creation of "Omnicast controls" in a separate thread.
    /// </summary>
    internal class ExternalOmnicastControlsFactory
    {
        /// <summary>
        /// Serializes creation and replacement of the shared service domain, so concurrent callers
        /// never create two domains.
        /// </summary>
        private static readonly object StaticLock = new object();
        protected static ILogger ClassLogger { get; set; } = GlobalLogManager.GetClassLogger(typeof(ExternalOmnicastControlsFactory));
        protected static ServiceHost ServiceHost { get; set; }
        protected static WorkerThread WorkerThread { get; set; }

        /// <summary>
        /// This is the executable name passed when the separate domain is loaded. It is distinct
        /// from s_processName, which is the domain's own generated name.
        /// </summary>
        private static readonly string ServicesProcessNameToUse = "Lantedor.OmnicastMediaComponent";
        /// <summary>
        /// s_processName and s_serviceDomainProxy together describe the current out-of-process
        /// domain. The proxy stays null while no domain exists or after a creation attempt failed.
        /// </summary>
        private static string s_processName = null;
        private static ServiceDomainProxy s_serviceDomainProxy = null;

        /// <summary>
        /// Sets the default used by the overloads that take no outOfProcess argument.
        /// </summary>
        public static bool CreateOutOfProcess { get; set; }

        /// <summary>
        /// Raised with a null sender after a lost domain has already been replaced.
        /// </summary>
        public static event EventHandler CurrentServiceDomainLost;

        /// <summary>
        /// The service host must exist before any service can be registered, so it is captured once
        /// when the type is first used.
        /// </summary>
        static ExternalOmnicastControlsFactory()
        {
            // Make sure the service host is started
            GlobalServiceHost.EnsureServiceHostIsSet();
            ServiceHost = GlobalServiceHost.ServiceHost;
        }
        
        /// <summary>
        /// The lost domain's process is gone, so it is only unsubscribed and forgotten rather than
        /// destroyed. A new domain is created under the lock. The event is raised after the lock is
        /// released.
        /// </summary>
        private static void OnServiceDomainLost(object sender, EventArgs e)
        {
            lock (StaticLock)
            {
                // We cannot call Destroy here since the service domain process was obviously lost
                s_serviceDomainProxy.ServiceDomainLost -= OnServiceDomainLost;
                s_serviceDomainProxy = null;

                // Automatically start another service domain, otherwise the component will never show anything again.
                ClassLogger.TraceInformation("A service domain was destroyed. Creating a new one.");
                CreateServiceDomain();
            }

            InvokeCurrentServiceDomainLost(e);
        }

        /// <summary>
        /// Destroys the out-of-process domain when one exists, logging any failure, and then
        /// releases the shared Gx controls.
        /// </summary>
        public static void CleanupResources()
        {
            // Destroy service domain
            if (s_serviceDomainProxy != null)
            {
                // The handler is unsubscribed first so that this deliberate destruction does not
                // trigger OnServiceDomainLost and spawn a new domain.
                s_serviceDomainProxy.ServiceDomainLost -= OnServiceDomainLost;
                try
                {
                    ServiceHost.DestroyServiceDomain(s_processName);
                }
                catch (Exception ex)
                {
                    ClassLogger.TraceError(ex, "An error occured while trying to destroy the omnicast controls service domain.");
                }
            }
            GxControlsSupplier.Instance.CleanupResources();
        }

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

        public static OmnicastPlayerWrapper GetPlayer()
        {
            return GetPlayer(CreateOutOfProcess);
        }

        /// <summary>
        /// A player created out of process whose domain proxy is null falls back to the default
        /// domain. Its pipe name then uses "Default", matching where the player actually runs.
        /// </summary>
        public static OmnicastPlayerWrapper GetPlayer(bool outOfProcess)
        {
            string serviceId;
            var player = CreateService<OmnicastPlayer, IOmnicastPlayer>(outOfProcess, out serviceId);
            // The pipe name for the decoded frames pairs the domain name with the service id, for
            // example "LantedorOmnicastFederatedComponents_<guid>_<id>_Decoded". Players created in
            // the host process use "Default" in place of the domain name.
            string coordinatorPipeName = string.Format("{0}_{1}_Decoded", outOfProcess && s_serviceDomainProxy != null ? s_processName : "Default", serviceId);
            // The host side is the receiving end of the coordination pipe for this player's
            // decoded frames.
            var coordinator = RenderingCoordinatorBuilder.GetCoordinator(InterProcessCoordinationPipeDirection.Receiving, OutOfProcessComponentsConfiguration.Default.RenderingCoordinatorType, coordinatorPipeName, true);
            var playerWrapper = new OmnicastPlayerWrapper(player, serviceId, s_processName, s_serviceDomainProxy);
            playerWrapper.Initialize(coordinator);
            return playerWrapper;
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
        /// Looks for the service id in the separate domain first, then in the default domain. An
        /// unknown id is ignored. A ServiceDomainNotFoundException is swallowed because a vanished
        /// domain already took its services with it; other exceptions propagate.
        /// </summary>
        public static void ReleaseService(string serviceId)
        {
            try
            {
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
            {}
        }

        /// <summary>
        /// Returns a new service and its GUID id. Out of process, creation goes through the domain
        /// proxy. If that throws, the domain is torn down, recreated and tried once more with a new
        /// id; an exception on that second try is not caught. When no domain is available, the
        /// service is instantiated here and registered in the default domain.
        /// </summary>
        private static TInterface CreateService<TClass, TInterface>(bool outOfProcess, out string serviceId)
            where TClass : LantedorService, TInterface, new()
            where TInterface : class
        {
            TClass service;

            lock (StaticLock)
            {
                // s_processName is assigned before the creation attempt. A failed creation is
                // therefore not retried here, and later calls fall through to the default domain.
                if (outOfProcess && string.IsNullOrEmpty(s_processName))
                {
                    CreateServiceDomain(); // Create it the first time we want to use it.
                }

                serviceId = Guid.NewGuid().ToString();

                if (outOfProcess && s_serviceDomainProxy != null )
                {
                    try
                    {
                        return s_serviceDomainProxy.CreateService<TClass, TInterface>(serviceId);
                    }
                    catch (Exception ex)
                    {
                        if (ex is ServiceDomainNotFoundException)
                        {
                            ClassLogger.TraceInformation("Service domain was lost for an unknown reason. We will create another service domain");
                        }
                        else
                        {
                            ClassLogger.TraceInformation(ex, "Exception while communicating with service in domain {0}. We will create another service domain.", s_processName);
                        }

                        // The handler is detached before the domain is destroyed, so the
                        // destruction is not treated as an unexpected loss that would create a
                        // second domain.
                        s_serviceDomainProxy.ServiceDomainLost -= OnServiceDomainLost;
                        DestroyServiceDomainSafe();
                        CreateServiceDomain();
                        // A fresh id is issued so the retry does not reuse the id from the failed
                        // attempt.
                        serviceId = Guid.NewGuid().ToString();
                        return s_serviceDomainProxy.CreateService<TClass, TInterface>(serviceId);
                    }
                }
            }
            
            // Service Domain was destroyed, so create the thing in the default domain
            service = new TClass();
            // This runs outside the lock, since registering in the default domain does not touch
            // the shared domain fields.
            ServiceHost.DefaultServiceDomain.RegisterService(serviceId, service);
            return service;
        }

        private static void DestroyServiceDomainSafe()
        {
            try
            {
                ServiceHost.DestroyServiceDomain(s_processName);
            }
            catch (Exception)
            {
                // The process was probably already shut down
            }
        }

        /// <summary>
        /// Callers hold StaticLock. The generated name is unique for each attempt. On failure the
        /// error is only logged, and s_serviceDomainProxy keeps its previous value, which every
        /// caller here has already cleared or never set.
        /// </summary>
        private static void CreateServiceDomain()
        {
            s_processName = "LantedorOmnicastFederatedComponents_" + Guid.NewGuid();
            try
            {
                // The domain is loaded as a separate local domain running under the executable
                // name in ServicesProcessNameToUse.
                ServiceHost.CreateServiceDomain(AssemblySet.DefaultId, s_processName, LoadingStrategyType.SeparateLocalDomain, ServicesProcessNameToUse);
                // The proxy is addressed by the domain name with a leading slash.
                s_serviceDomainProxy = ServiceHost.DefaultServicePortal.CreateServiceDomainProxy("/" + s_processName);
                s_serviceDomainProxy.ServiceDomainLost += OnServiceDomainLost;
            }
            catch (Exception ex)
            {
                ClassLogger.TraceError(ex, "An error occured while creating a service domain.");
            }
        }

        /// <summary>
        /// The delegate is copied first so that an unsubscription between the null check and the
        /// call cannot leave a null delegate to invoke.
        /// </summary>
        private static void InvokeCurrentServiceDomainLost(EventArgs e)
        {
            var ev = CurrentServiceDomainLost;
            if (ev != null)
                ev(null, e);
        }

    }
}
