/*
 * Hands out shared Omnicast UI proxies, one per version, directory, user and password, and one SDK
 * object per version. It also disposes proxies that nobody uses after a keep-alive delay. GetProxy
 * builds a key, reuses or creates a GxProxyWrapper and adds a reference. A new proxy runs
 * application-specific initialization, which loads extension assemblies and configuration streams
 * described by attributes on the application type enum field. The wrapper's release and in-use
 * events start or cancel a one-shot timer, and the timer queues DisposeProxyWrapper on the message
 * pump. m_lock guards the proxy, timer and SDK maps.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

using Lantedor.Diagnostics.Logging;
using Lantedor.Media.Core.IPC.Pool;
using Lantedor.Omnicast.Sdk;

namespace Lantedor.MediaExtensions.Omnicast.ActiveX
{
    /// <summary>
    /// A singleton class that abstract the initialization and creation of 
    /// Omnicast controls.
    /// </summary>
    internal class GxControlsSupplier
    {
        #region Class members

        /// <summary>
        /// The application name reported in the machine information.
        /// </summary>
        private const string ApplicationName = "SecurityDesk";

        /// <summary>
        /// The application type used for the application specific initialization.
        /// </summary>
        private const GxUIProxyWebWnd.ApplicationType ApplicationType = GxUIProxyWebWnd.ApplicationType.LantedorSecurityDesk;

        /// <summary>
        /// The object type used by locks.
        /// </summary>
        private static readonly object InstanceSyncRoot = new object();

        /// <summary>
        /// The timeout to wait before disposing a proxy.
        /// </summary>
        private static TimeSpan s_minutesBeforeDisposingProxy = OmnicastMediaExtensionConfiguration.Default.TimeToKeepProxy;

        /// <summary>
        /// Keyed hash with a random per-process key, used only while holding m_lock.
        /// </summary>
        private static readonly HMACSHA256 s_passwordHasher = new HMACSHA256();

        /// <summary>
        /// The dispose timer for each proxy.
        /// </summary>
        private readonly Dictionary<GxProxyWrapper,Timer>     m_disposeTimers;

        /// <summary>
        /// The proxy wrappers by key.
        /// </summary>
        private readonly Dictionary<string,GxProxyWrapper>    m_proxyByWrappers;

        /// <summary>
        /// The Omnicast sdk by version string.
        /// </summary>
        private readonly Dictionary<string, OmnicastSdk>      m_sdkByVersion;

        /// <summary>
        /// The class singleton.
        /// </summary>
        private static GxControlsSupplier s_gxControlsSupplierInstance;

        /// <summary>
        /// The current proxy wrapper being used. 
        /// </summary>
        /// <remarks>
        /// Only used when an application specific module initializes the proxy.
        /// </remarks>
        private GxUIProxy                    m_currentProxy;
        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor. Initializes internal structures. 
        /// </summary>
        private GxControlsSupplier()
        {
            // All three maps live as long as the singleton. Entries leave m_proxyByWrappers and
            // m_disposeTimers only in DisposeProxyWrapper.
            m_sdkByVersion    = new Dictionary<string, OmnicastSdk>();
            m_proxyByWrappers = new Dictionary<string, GxProxyWrapper>();
            m_disposeTimers   = new Dictionary<GxProxyWrapper, Timer>();

            this.Logger = GlobalLogManager.CreateInstanceLogger(this);

            // The app setting overrides the configured keep-alive, counted in whole minutes. It
            // writes a static field, but the private constructor runs once, from Instance.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["OmnicastExtensionProxyKeepAliveInMinutes"]) )
            {
                int keepAliveIntValue;

                if (Int32.TryParse(ConfigurationManager.AppSettings["OmnicastExtensionProxyKeepAliveInMinutes"], out keepAliveIntValue))
                {
                    // For example, a value of "5" gives a 5-minute delay. A value that does not
                    // parse, such as "five", leaves the configured default unchanged.
                    s_minutesBeforeDisposingProxy = TimeSpan.FromMinutes(keepAliveIntValue);
                }
            }
        }

        #endregion

        #region Timer event handlers

        /// <summary>
        /// Invoked when the dispose timer has expired. This will release the proxy when the timer was properly set.
        /// </summary>
        /// <param name="state">State parameter which is the GxProxyWrapper instance.</param>
        private void OnDisposeProxyTimer(object state)
        {
            Logger.TraceInformation("Dispose proxy timer was fired.");

            // The state is the wrapper that OnProxyCompletelyReleased passed when it created the
            // timer.
            var proxyWrapper = state as GxProxyWrapper;

            if (proxyWrapper == null)
            {
                Logger.TraceWarning("Proxy dispose timer expired for invalid proxy object.");
                return;
            }

            // This only queues the disposal on the message pump. The reference count is checked
            // again there, because the proxy may have been taken back in the meantime.
            DisposeProxyWrapper(proxyWrapper);
        }

        #endregion

        #region Proxy wrapper events handlers

        /// <summary>
        /// Runs when a wrapper reports it is completely released. It starts the countdown after
        /// which DisposeProxyWrapper frees the proxy.
        /// </summary>
        private void OnProxyCompletelyReleased(object sender, EventArgs e)
        {
            lock (m_lock)
            {
                var proxyWrapper = (GxProxyWrapper)sender;
                // A repeated release notification for the same wrapper keeps its first timer, so
                // the delay is not restarted.
                if (!m_disposeTimers.ContainsKey(proxyWrapper))
                {
                    // A period of -1 milliseconds makes the timer fire once, after
                    // s_minutesBeforeDisposingProxy.
                    var timer = new Timer(OnDisposeProxyTimer, proxyWrapper, s_minutesBeforeDisposingProxy, TimeSpan.FromMilliseconds(-1));
                    m_disposeTimers.Add(proxyWrapper, timer);
                    Logger.TraceInformation("Proxy is completely released: Proxy \"{0}\" will dispose in {1} minutes.", proxyWrapper.ToString(), s_minutesBeforeDisposingProxy);
                }
            }
        }

        /// <summary>
        /// Runs when a released wrapper is used again. It cancels the pending disposal so the proxy
        /// stays alive.
        /// </summary>
        private void OnProxyInUse(object sender, EventArgs e)
        {
            lock (m_lock)
            {
                var proxyWrapper = (GxProxyWrapper)sender;
                if (m_disposeTimers.ContainsKey(proxyWrapper))
                {
                    var timer = m_disposeTimers[proxyWrapper];

                    // The timer is stopped before it is disposed and removed. Once the entry is
                    // gone, a later release creates a fresh timer.
                    timer.Change(-1, -1);
                    timer.Dispose();
                    m_disposeTimers.Remove(proxyWrapper);
                    Logger.TraceInformation("Proxy is now in use: removing the dispose timer for proxy \"{0}\"", proxyWrapper.ToString());
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Fires the dispose timers of every proxy wrapper which was not completely released. 
        /// </summary>
        /// <remarks>
        /// This is used when unloading the DLL to make sure to release the proxy and to avoid a deadlock. 
        /// 
        /// When the Proxy object is completely released, excepted in some situations, the object will still be available 
        /// for some time in case something request it again. 
        /// 
        /// When the Media Extension is unloaded, we fire the timers to release all proxies to avoid this. 
        /// </remarks>
        public void CleanupResources()
        {
            // This marshals onto the message pump. Only wrappers that currently have a pending
            // dispose timer are processed, and each DisposeProxyWrapper call queues its own
            // asynchronous disposal.
            MessagePump.Instance.SafeInvoke(delegate
            {
                lock (m_lock)
                {
                    if (m_disposeTimers == null)
                        return;

                    // The list of timers will be change when we dispose proxy, so we extract them in a list to make sure
                    // to enum every proxy.

                    foreach (GxProxyWrapper proxyWrapper in m_disposeTimers.Select(pair => pair.Key).ToList())
                    {
                        DisposeProxyWrapper(proxyWrapper);
                    }
                }
            });
        }

        /// <summary>
        /// Returns the proxy wrapper for the given version, directory and user, creating it when needed,
        /// and adds a reference for the owner.
        /// </summary>
        public GxProxyWrapper GetProxy(string          version, 
                                       string          directory, 
                                       string          username, 
                                       string          password,
                                       PhysicalAddress networkAdapterBinding,
                                       object          owner)
        {
            lock (m_lock)
            {
                // The SDK lookup shares this lock, because GetSdkByVersion takes no lock itself.
                OmnicastSdk     sdk      = GetSdkByVersion(version);
                // Proxies are shared per version, directory, user and password. The password enters
                // the key only as a keyed hash, so a call with another password gets its own
                // wrapper.
                string          proxyKey = version + ":" + directory + ":" + username + ":" + GetPasswordToken(password);

                // For example, version "5.2", directory "dir1" and user "admin" give the key
                // "5.2:dir1:admin:" followed by the Base64 token of the password.
                GxProxyWrapper  proxyWrapper;

                if (m_proxyByWrappers.ContainsKey(proxyKey))
                {
                    proxyWrapper = m_proxyByWrappers[proxyKey];

                    // The wrapper has been disposed while we had this references.
                    // Regenerate it.
                    if (proxyWrapper.Proxy == null)
                    {
                        proxyWrapper             = CreateProxyWrapper(sdk, directory, username, password, networkAdapterBinding);
                        m_proxyByWrappers[proxyKey] = proxyWrapper;  
                    }
                }
                else
                {
                    proxyWrapper = CreateProxyWrapper(sdk, directory, username, password, networkAdapterBinding);
                    
                    m_proxyByWrappers.Add(proxyKey, proxyWrapper);
                }

                // The reference is added while the lock is still held, so a dispose queued at the
                // same time finds a non-zero count and keeps the wrapper.
                proxyWrapper.AddRef(owner);


                return proxyWrapper;
            }
        }

        /// <summary>
        /// The parameterless HMACSHA256 constructor generates a random key, so tokens match only
        /// within one process. A null password hashes the same as an empty one, and both give the
        /// same token.
        /// </summary>
        private static string GetPasswordToken(string password)
        {
            return Convert.ToBase64String(s_passwordHasher.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty)));
        }

        /// <summary>
        /// Returns the Omnicast sdk for the given version, creating it when needed.
        /// </summary>
        public OmnicastSdk GetSdkByVersion(string version)
        {
            // Version strings are matched exactly, so "5.2" and "5.2.0" get separate SDK objects.
            // Each object is kept for the life of the singleton.
            OmnicastSdk sdk;

            if (m_sdkByVersion.ContainsKey(version))
            {
                sdk = m_sdkByVersion[version];
            }
            else
            {
                sdk = new OmnicastSdk(version);

                m_sdkByVersion.Add(version, sdk);
            }

            return sdk;
        }

        /// <summary>
        /// Returns in a user-friendly format the status of current proxies.
        /// </summary>
        [DebugMethod]
        internal string GetProxiesStatus()
        {
            // Keys show only the hashed password token, never the password itself. The lock keeps
            // the map from changing while it is enumerated.
            var statusMessageBuilder = new StringBuilder();

            lock (m_lock)
            {
                statusMessageBuilder.AppendLine("List of proxies with their reference count ");
                statusMessageBuilder.AppendLine("------------------------------------------------");
                foreach (var proxyByWrapper in m_proxyByWrappers)
                {
                    statusMessageBuilder.Append("Proxy key: ");
                    statusMessageBuilder.Append(proxyByWrapper.Key);

                    statusMessageBuilder.Append(", Ref count: ");
                    statusMessageBuilder.Append(proxyByWrapper.Value.ReferenceCounter);

                    statusMessageBuilder.AppendLine();
                }
            }

            return statusMessageBuilder.ToString();
        }

        #endregion

        #region Application specific methods

        /// <summary>
        /// Reads attributes placed on an enum member through its FieldInfo. The value must be a
        /// named member of its enum, or GetField finds no field. A member without such attributes
        /// gives an empty array.
        /// </summary>
        private static T[] GetFieldAttributes<T>(Enum enumerationField) where T : Attribute
        {
            FieldInfo fi = enumerationField.GetType().GetField(enumerationField.ToString());
            return fi.GetCustomAttributes(typeof(T), false) as T[];
        }

        /// <summary>
        /// Collects every error handler declared on the application type field, in attribute order.
        /// ApplicationTypeSpecificInitialization tries each of them.
        /// </summary>
        private static IEnumerable<InitializationErrorHandlerAttribute.InitializationErrorHandlers> GetInitializationErrorHandlers(GxUIProxyWebWnd.ApplicationType applicationType)
        {
            InitializationErrorHandlerAttribute[] errorHandlersAttributes = GetFieldAttributes<InitializationErrorHandlerAttribute>(applicationType);
            var handlers = new List<InitializationErrorHandlerAttribute.InitializationErrorHandlers>();

            foreach (var attribute in errorHandlersAttributes)
            {
                handlers.Add(attribute.HandlerType);
            }

            return handlers;

        }

        /// <summary>
        /// For example, on a machine named HOST01 this returns "HOST01 - SecurityDesk".
        /// </summary>
        private static string GetMachineInformation()
        {
            return string.Format("{0} - {1}",
                Environment.MachineName,
                ApplicationName);
        }

        private static void LogErrorToFileEngineeringLog(Guid faultingModule, string machineInformation, string message)
        {
        }

        private void LogErrorToOnlineEngineeringLog(Guid faultingModule, string machineInformation, string message)
        {
            try
            {
                // m_currentProxy is set only while ApplicationTypeSpecificInitialization runs,
                // which is the only time this can reach a proxy.
                m_currentProxy.AddBookmark(faultingModule, machineInformation, false);
            }
            catch
            {
                // It is possible that there is no online log to be logging to.
            }
        }

        private static void LogErrorToWindowsEventLog(Guid faultingModule, string machineInformation, string message)
        {
            try
            {
                string fullMessage = string.Format("Critical error while executing application type specific initialization.\r\nFaulting module:{0}\r\nComputer information:{1}\r\n:Specific message: {2}", faultingModule, machineInformation, message);
                const string logName = "OmnicastSDK";

                // The event source is named after the module GUID and registered under the
                // OmnicastSDK log before the first entry is written.
                if (!EventLog.SourceExists(faultingModule.ToString()))
                    EventLog.CreateEventSource(faultingModule.ToString(), logName);

                var log = new EventLog("OmnicastSDK");
                log.WriteEntry(fullMessage, EventLogEntryType.Error);
            }
            catch
            {
                // We might not have permission to write in the Windows event log. Continue normally
                // if not logging is done.
            }
        }

        /// <summary>
        /// Stores the proxy so the online log handler can reach it, then runs every extension
        /// module against the configuration streams. Only
        /// ApplicationSpecificInitializationException is handled here and reported to the declared
        /// handlers. Other exceptions escape to CreateProxyWrapper.
        /// </summary>
        private void ApplicationTypeSpecificInitialization(GxUIProxy proxy)
        {
            m_currentProxy = proxy;

            try
            {
                // The configuration files are opened before any module is loaded. A mandatory
                // missing file therefore stops initialization before any module runs.
                IEnumerable<FileStream> configurationFiles = OpenConfigurationFiles(ApplicationType);

                foreach (Assembly module in OpenModules(ApplicationType))
                {
                    InitializeModule(module, configurationFiles);
                }
            }
            catch (ApplicationSpecificInitializationException exception)
            {
                // Each handler is tried in turn, so a failure in one does not stop the rest. A
                // handler value LogError does not recognise also ends up in this catch.
                foreach (InitializationErrorHandlerAttribute.InitializationErrorHandlers handler in GetInitializationErrorHandlers(exception.ApplicationType))
                {
                    try
                    {
                        LogError(handler, exception.FaultingModule, exception.MachineInformation, exception.VerboseMessage);
                    }
                    catch
                    {
                        continue; // The handler might not be available, keep going and try the others.
                    }
                }
            }
            finally
            {
                // Cleared in finally so the online log handler cannot reach this proxy after
                // initialization, whether it succeeded or not.
                m_currentProxy = null;
            }
        }

        /// <summary>
        /// Creates and starts the COM proxy, applies the optional adapter binding and runs the
        /// application-specific initialization. It then wraps the proxy and subscribes to its
        /// lifetime events. Any creation failure becomes a NotSupportedException, after logging the
        /// exception message and the proxy's last error.
        /// </summary>
        private GxProxyWrapper CreateProxyWrapper(OmnicastSdk    sdk,
                                                  string         directory, 
                                                  string         username,
                                                  string         password,
                                                  PhysicalAddress networkAdapterBinding)
        {
            GxUIProxy proxy = null;
            try
            {
                proxy = sdk.CreateObject<GxUIProxy>();
                proxy.CreateInstance();
            }
            catch (Exception ex)
            {
                //
                // Take the last error if there is one,
                //
                string lastError = "";
                if (proxy != null)
                {
                    // Ignoring the return value.
                    proxy.GetLastError(ref lastError);
                }

                Logger.TraceError("Error creating UI proxy wrapper in GxControlSupplier. Exception message: " + ex.Message +
                    " Last error Message : " + lastError);

                // Only the message text is carried into the log. The original exception is not
                // attached to the new one.
                throw new NotSupportedException("Error creating UI proxy wrapper in GxControlSupplier");
            }

            // PhysicalAddress.None means no adapter was requested, so the proxy keeps its default
            // network settings.
            if (!networkAdapterBinding.Equals(PhysicalAddress.None))
            {
                proxy.SetNetworkInfo(networkAdapterBinding);
            }

            // Initialization runs on the raw proxy before any wrapper exists, so a failing
            // extension never produces a registered wrapper.
            ApplicationTypeSpecificInitialization(proxy);
            
            var wrapper = new GxProxyWrapper(proxy, directory, username, password);
            
            // These handlers tie the wrapper's reference count to the dispose timers.
            // DisposeProxyWrapper removes them again before disposing.
            wrapper.ControlInUse              += OnProxyInUse;
            wrapper.ControlCompletelyReleased += OnProxyCompletelyReleased;

            return wrapper;
        }

        /// <summary>
        /// Disposes a proxy wrapper and all the internal states which are associated.
        /// </summary>
        private void DisposeProxyWrapper(GxProxyWrapper wrapper)
        {
            // The disposal is queued with SafeBeginInvoke and runs later under m_lock. It acts
            // only if the reference count is still zero. In that case it logs off, disposes the
            // wrapper and removes it from both maps, so the next GetProxy with the same key
            // creates a new proxy.
            MessagePump.Instance.SafeBeginInvoke(delegate
            {
                lock (m_lock)
                {
                    Logger.TraceInformation("Disposing of Proxy wrapper instance.");

                    // The proxy dispose timer might have been canceled since we obtain the lock. 
                    // If the ref count was resetted, we will wait until it is completely release again.
                    if (wrapper.ReferenceCounter == 0)
                    {
                        Logger.TraceInformation("Proxy ref count is 0.  Disposing it.");

                        // When the count is zero, the timer entry is expected to exist, because
                        // OnProxyCompletelyReleased added it and OnProxyInUse has not removed it.
                        m_disposeTimers[wrapper].Dispose();
                        m_disposeTimers.Remove(wrapper);

                        // Unregister from events.
                        wrapper.ControlCompletelyReleased -= OnProxyCompletelyReleased;
                        wrapper.ControlInUse              -= OnProxyInUse;

                        // Since we are going to completely release the proxy, We need to do a LogOff here
                        // (and not in the dispose timer) because in the dispose timer it is not allowed to close a
                        // proxy.
                        if (wrapper.Proxy != null && wrapper.Proxy.IsLoggedOn)
                        {
                            wrapper.Proxy.LogOff();
                        }

                        wrapper.Dispose();

                        // The map is keyed by string, so the key is found with a linear search on
                        // the wrapper reference.
                        string proxyKey = null;
                        foreach (var proxyByWrapper in m_proxyByWrappers)
                        {
                            if (proxyByWrapper.Value == wrapper)
                            {
                                proxyKey = proxyByWrapper.Key;
                                break;
                            }
                        }

                        if (!string.IsNullOrEmpty(proxyKey))
                        {
                            m_proxyByWrappers.Remove(proxyKey);
                            Logger.TraceInformation("The proxy with the key \"{0}\" was disposed.", proxyKey);
                        }
                        else
                        {
                            Logger.TraceInformation("The proxy was disposed, but it was not found in the proxy by wrappers collection.");
                        }
                    }
                    else
                    {
                        Logger.TraceInformation("Proxy was not disposed because the ref count was not 0 when the timer was fired.");
                    }
                }
            });
        }

        /// <summary>
        /// Looks for the "Extesnions" folder next to this assembly first. If that folder is
        /// missing, it tries the entry assembly's folder, or this assembly's again when no entry
        /// assembly exists.
        /// </summary>
        private string GetApplicationSpecificExtensionsPath()
        {
            string extensionsDirectory     = string.Empty;
            Assembly executingMediaExtensionAssembly = Assembly.GetExecutingAssembly();

            if (executingMediaExtensionAssembly != null)
            {
                extensionsDirectory = Path.Combine(Path.GetDirectoryName(executingMediaExtensionAssembly.Location), "Extesnions");
            }

            // An empty path or a folder that does not exist both lead to the fallback location.
            if (extensionsDirectory.Length == 0 || !Directory.Exists(extensionsDirectory))
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                extensionsDirectory = Path.Combine(Path.GetDirectoryName((entryAssembly ?? executingMediaExtensionAssembly).Location), "Extesnions");
            }
            if (!Directory.Exists(extensionsDirectory))
            {
                // Both callers catch this FileNotFoundException and decide, from the Mandatory
                // flags, whether it becomes an initialization failure.
                throw new FileNotFoundException(string.Format("Could not find a sub-folder with the name {0}", "Extesnions"));
            }
            return extensionsDirectory;
        }

        private void InitializeModule(Assembly module, IEnumerable<FileStream> configurationFiles)
        {
            // Finds every type in the module with a public method named
            // InitializationFromOmnicastSDK. The configuration streams are passed as separate
            // positional arguments, so the method must take exactly as many parameters as there
            // are streams.
            foreach (MethodInfo method in (from type in module.GetTypes() where type.GetMethod("InitializationFromOmnicastSDK") != null select type.GetMethod("InitializationFromOmnicastSDK")))
            {
                if (method.IsStatic)
                {
                    method.Invoke(null, configurationFiles.ToArray());
                }
                else
                {
                    // Instance methods need a public parameterless constructor. A fresh object is
                    // created for each call and then dropped.
                    object instance = Activator.CreateInstance(method.DeclaringType);
                    method.Invoke(instance, configurationFiles.ToArray());
                }
            }
        }

        /// <summary>
        /// Routes one error report to the log named by the handler value.
        /// </summary>
        private void LogError(InitializationErrorHandlerAttribute.InitializationErrorHandlers handler, Guid faultingModule, string machineInformation, string message)
        {
            switch (handler)
            {
                case InitializationErrorHandlerAttribute.InitializationErrorHandlers.OnlineEngineeringLog:
                    LogErrorToOnlineEngineeringLog(faultingModule, machineInformation, message);
                    break;
                case InitializationErrorHandlerAttribute.InitializationErrorHandlers.FileEngineeringLog:
                    LogErrorToFileEngineeringLog(faultingModule, machineInformation, message);
                    break;
                case InitializationErrorHandlerAttribute.InitializationErrorHandlers.WindowsEventLog:
                    LogErrorToWindowsEventLog(faultingModule, machineInformation, message);
                    break;
                default:
                    // Unknown handler values throw. ApplicationTypeSpecificInitialization catches
                    // this and moves on to the next handler.
                    throw new ArgumentOutOfRangeException("handler");
            }
        }

        /// <summary>
        /// Opens, for reading, each configuration file declared on the application type field that
        /// exists in the extensions folder. A missing file matters only when both the file and at
        /// least one dependent module are marked mandatory. The exception then names the first
        /// mandatory module.
        /// </summary>
        private IEnumerable<FileStream> OpenConfigurationFiles(GxUIProxyWebWnd.ApplicationType applicationType)
        {
            DependentConfigurationAttribute[] dependentConfigurationAttribute = GetFieldAttributes<DependentConfigurationAttribute>(applicationType);

            var configurationFiles = new List<FileStream>();

            try
            {
                string extensionsDirectory = null;
                foreach (DependentConfigurationAttribute configuration in dependentConfigurationAttribute)
                {
                    // The folder is looked up lazily, so an application type that declares no
                    // configuration files never needs an extensions folder.
                    if (extensionsDirectory == null)
                    {
                        extensionsDirectory = GetApplicationSpecificExtensionsPath();
                    }

                    string configurationFile = Path.Combine(extensionsDirectory, configuration.ConfigurationFile);
                    if (File.Exists(configurationFile))
                    {
                        // The streams are opened for reading only and stay open after
                        // initialization.
                        configurationFiles.Add(new FileStream(configurationFile, FileMode.Open, FileAccess.Read));
                    }
                    else if (configuration.Mandatory)
                    {
                        // When no dependent module is mandatory, a missing mandatory file is
                        // skipped and the remaining files are still opened.
                        foreach (DependentModuleAttribute dependentModule in GetFieldAttributes<DependentModuleAttribute>(applicationType))
                        {
                            if (dependentModule.Mandatory)
                            {
                                throw new ApplicationSpecificInitializationException(applicationType, dependentModule.ModuleIdentifier, GetMachineInformation(), string.Format("Mandatory configuration file not found ({0})", configuration.ConfigurationFile));
                            }
                        }
                    }
                }

                return configurationFiles;
            }
            catch (FileNotFoundException exception)
            {
                // If the folder lookup or opening a stream fails, the same mandatory rules decide
                // between throwing and returning an empty list. Streams opened before the failure
                // are not in that empty list.
                foreach (DependentConfigurationAttribute configuration in dependentConfigurationAttribute)
                {
                    if (configuration.Mandatory)
                    {
                        foreach (DependentModuleAttribute dependentModule in GetFieldAttributes<DependentModuleAttribute>(applicationType))
                        {
                            if (dependentModule.Mandatory)
                            {
                                throw new ApplicationSpecificInitializationException(applicationType, dependentModule.ModuleIdentifier, GetMachineInformation(), exception.Message);
                            }
                        }
                    }
                }
                return new List<FileStream>();
            }
        }

        /// <summary>
        /// For each module declared on the application type field, scans every DLL in the
        /// extensions folder. It keeps the assemblies whose assembly-level DependentModuleAttribute
        /// carries the same identifier.
        /// </summary>
        private IEnumerable<Assembly> OpenModules(GxUIProxyWebWnd.ApplicationType applicationType)
        {
            DependentModuleAttribute[] dependentModulesAttribute = GetFieldAttributes<DependentModuleAttribute>(applicationType);

            var modules = new List<Assembly>();
            string extensionsDirectory = null;

            foreach (DependentModuleAttribute module in dependentModulesAttribute)
            {
                // The folder lookup is retried for each module until it succeeds. An optional
                // module is skipped when the folder is missing, and a mandatory one throws.
                if (extensionsDirectory == null)
                {
                    try
                    {
                        extensionsDirectory = GetApplicationSpecificExtensionsPath();
                    }
                    catch (FileNotFoundException exception)
                    {
                        if (module.Mandatory)
                        {
                            throw new ApplicationSpecificInitializationException(applicationType, module.ModuleIdentifier, GetMachineInformation(), exception.Message);
                        }
                        else
                        {
                            continue;
                        }
                    }
                }

                string[] lantedorDllFiles = Directory.GetFiles(extensionsDirectory, "*.dll");
                bool moduleFound = false;
                foreach (string lantedorDll in lantedorDllFiles)
                {
                    // Directory.GetFiles returns full paths, so Path.Combine yields the file path
                    // unchanged. Every DLL is loaded, including those that do not match.
                    Assembly lantedorAssembly = Assembly.LoadFrom(Path.Combine(extensionsDirectory, lantedorDll));

                    if (lantedorAssembly != null)
                    {
                        foreach (object assemblyAttribute in lantedorAssembly.GetCustomAttributes(true))
                        {
                            var dependentModuleAttribute = assemblyAttribute as DependentModuleAttribute;
                            // The search does not stop at the first match, so two DLLs with the
                            // same identifier are both added and both initialized.
                            if (dependentModuleAttribute != null && dependentModuleAttribute.ModuleIdentifier == module.ModuleIdentifier)
                            {
                                modules.Add(lantedorAssembly);
                                moduleFound = true;
                                break;
                            }
                        }
                    }
                }

                // An optional module that is not found is left out silently. A mandatory one
                // aborts the whole initialization.
                if (!moduleFound && module.Mandatory)
                {
                    throw new ApplicationSpecificInitializationException(applicationType, module.ModuleIdentifier, GetMachineInformation(), string.Format("Mandatory application specific module {0} could not be found", module.ModuleIdentifier));
                }
            }

            return modules;
        }
        #endregion
        #region Public properties

        /// <summary>
        /// Always return the same instance of the class.
        /// </summary>
        public static GxControlsSupplier Instance
        {
            get
            {
                // Creation happens under a lock so that concurrent first calls share one instance.
                // The constructor reads the configuration at that moment.
                lock (InstanceSyncRoot)
                {
                    if (s_gxControlsSupplierInstance == null)
                    {
                        s_gxControlsSupplierInstance = new GxControlsSupplier();
                    }
                }

                return s_gxControlsSupplierInstance;
            }
        }
        #endregion

        private ILogger Logger { get; set; }
        /// <summary>
        /// One lock per instance guards the proxy, timer and SDK maps. The timer callbacks and the
        /// message pump delegates take the same lock.
        /// </summary>
        private readonly object m_lock = new object();
    }
}
