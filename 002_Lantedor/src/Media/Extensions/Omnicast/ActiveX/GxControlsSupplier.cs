using Lantedor.Diagnostics.Logging;
using Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents;
using Lantedor.Omnicast.Sdk;
using Lantedor.Root.Shared;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using ConfigurationManager = System.Configuration.ConfigurationManager;

namespace Lantedor.Media.Extensions.Omnicast.ActiveX
{
	/// <summary>
	/// This class is responsible for creating, multiplexing and disposing GxUIProxy
	/// objects.
	/// </summary>
	internal class GxControlsSupplier
	{
		#region Members

		const string ApplicationName = "SecurityDesk";

		const GxUIProxyWebWnd.ApplicationType ApplicationType = GxUIProxyWebWnd.ApplicationType.SecurityDesk;

		const string ApplicationSpecificExtensionsSubFolderName = "Extensions";

		/// <summary>
		/// Singleton instance of class.
		/// </summary>
		static GxControlsSupplier s_gxControlsSupplierInstance;

		/// <summary>
		/// Object used for protecting singleton instance access against concurrent use.
		/// </summary>
		static readonly object InstanceSyncRoot = new object();

		/// <summary>
		/// Keyed hash with a random per-process key, used only while holding m_lock.
		/// </summary>
		static readonly HMACSHA256 s_passwordHasher = new HMACSHA256();

		/// <summary>
		/// Default keep-alive; the constructor overrides it from the application settings when a
		/// parsable integer is given there.
		/// </summary>
		static TimeSpan s_minutesBeforeDisposingProxy = TimeSpan.FromMinutes(OmnicastMediaExtensionConfiguration.Default.DefaultMinutesToKeepProxy);

		/// <summary>
		/// Holds a timer only for wrappers whose reference count reached zero; presence of an entry
		/// means the wrapper is waiting to be disposed.
		/// </summary>
		readonly Dictionary<GxProxyWrapper, Timer> m_disposeTimers;

		readonly object m_lock = new object();

		readonly Dictionary<string, GxProxyWrapper> m_proxyByWrappers;
		/// <summary>
		/// Shared connections keyed by "version:directory:username:token"; the password enters
		/// the key only as a keyed hash, so a caller with another password gets its own wrapper.
		/// </summary>
		readonly Dictionary<string, OmnicastSdk> m_sdkByVersion;

		/// <summary>
		/// The GxUIProxy object that was created by the GxControlsSupplier for the call in
		/// CreateProxyWrapper.
		/// It must be known so that we can display messages in the graphical log in case of
		/// an error during custom application-specific initialization.
		/// </summary>
		GxUIProxy m_currentProxy;

		#endregion Members

		#region Constructors

		/// <summary>
		/// Constructor. Initializes internal objects.
		/// </summary>
		GxControlsSupplier()
		{
			this.m_sdkByVersion = new Dictionary<string, OmnicastSdk>();
			this.m_proxyByWrappers = new Dictionary<string, GxProxyWrapper>();
			this.m_disposeTimers = new Dictionary<GxProxyWrapper, Timer>();
			this.Logger = GlobalLogManager.CreateInstanceLogger(this);

			int timeBeforeCleanup;
			// An empty or non-numeric setting leaves the configured default in place. The value is
			// applied when the singleton is first created.
			if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["OmnicastExtensionProxyKeepAliveInMinutes"]) && int.TryParse(ConfigurationManager.AppSettings["OmnicastExtensionProxyKeepAliveInMinutes"], out timeBeforeCleanup))
			{
				s_minutesBeforeDisposingProxy = TimeSpan.FromMinutes(timeBeforeCleanup);
			}
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Singleton instance of class.
		/// </summary>
		public static GxControlsSupplier Instance
		{
			get
			{
				// The lock makes sure only one supplier is created even when several threads ask
				// for it at the same time.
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

		IInstanceLogger Logger { get; set; }

		#endregion Properties

		#region Methods

		public void CleanupResources()
		{
			// Runs synchronously on the message pump thread; each disposal then queues its own
			// work back onto that pump, so the actual releases happen after this call returns.
			MessagePump.Instance.SafeInvoke(() =>
			{
				lock (m_lock)
				{
					if (m_disposeTimers == null)
					{
						return;
					}

					// we make a copy of the collection because releasing the wrapper will fire an event that will modify the dictionary
					List<GxProxyWrapper> wrappersCopy = m_disposeTimers.Select(pair => pair.Key).ToList();

					foreach (GxProxyWrapper wrapper in wrappersCopy)
					{
						DisposeProxyWrapper(wrapper);
					}
				}
			});
		}

		void OnDisposeProxyTimer(object state)
		{
			this.Logger.TraceInformation("Dispose proxy timer was fired.");

			// The timer state is the wrapper passed when the timer was created; anything else is
			// only logged.
			GxProxyWrapper proxyWrapper = state as GxProxyWrapper;

			if (proxyWrapper == null)
			{
				Logger.TraceWarning("Proxy dispose timer expired for invalid proxy object.");
				return;
			}

			// Safe dispose
			DisposeProxyWrapper(proxyWrapper);
		}

		/// <summary>
		/// <para>Called by the event raised when a proxy wrapper object has been completely released (when its ref counter gets to 0).</para>
		/// <para>The method creates a dispose timer that will dispose of the wrapper after a certain amount of time. This way instead of needing to log on and off, if the proxy is reused quickly the wrapper will already be logged in and ready to be used.</para>
		/// </summary>
		/// <param name="sender">The object that released the event.</param>
		/// <param name="e">Event data.</param>
		void OnProxyCompletelyReleased(object sender, EventArgs e)
		{
			lock (m_lock)
			{
				GxProxyWrapper senderProxy = (GxProxyWrapper)sender;

				// make sure that the timer doesn't already exists for this proxy
				// because it is possible that the proxy CompletelyReleased event is fired twice consecutively
				// without the proxy being used in-between.
				if (!this.m_disposeTimers.ContainsKey(senderProxy))
				{
					// A period of -1 ms makes the timer fire once. For example, with a keep-alive
					// of 5 the wrapper is disposed 5 minutes after its last release unless it is
					// used again first.
					Timer timer = new Timer(OnDisposeProxyTimer, senderProxy, s_minutesBeforeDisposingProxy, TimeSpan.FromMilliseconds(-1));
					this.m_disposeTimers.Add(senderProxy, timer);

					this.Logger.TraceInformation(string.Format("Proxy is completely released: Proxy \"{0}\" will dispose in {1}" +
													   " minutes.", senderProxy.ToString(), s_minutesBeforeDisposingProxy));
				}
			}
		}

		/// <summary>
		/// <para>Called by the event raised when a proxy wrapper object is starting to be used again.</para>
		/// <para>the timer used for disposing the proxy is cancelled and removed.</para>
		/// </summary>
		/// <param name="sender">The object that released the event.</param>
		/// <param name="e">Event data.</param>
		void OnProxyInUse(object sender, EventArgs e)
		{
			lock (m_lock)
			{
				GxProxyWrapper senderProxy = (GxProxyWrapper)sender;

				if (this.m_disposeTimers.ContainsKey(senderProxy))
				{
					// The timer is stopped before disposing, so a reused wrapper is not disposed
					// by a callback that was still pending.
					this.m_disposeTimers[senderProxy].Change(Timeout.Infinite, Timeout.Infinite);
					this.m_disposeTimers[senderProxy].Dispose();
					this.m_disposeTimers.Remove(senderProxy);
					this.Logger.TraceInformation("Proxy is now in use: removing the dispose timer for proxy \"{0}\"", senderProxy.ToString());
				}
			}
		}

		/// <summary>
		/// Obtain a UI proxy object instance, this method will reuse an existing
		/// one or create a new one depending on situation.
		/// </summary>
		/// <param name="version">
		/// SDK version to use. See OmnicastFactory.Instance.OmnicastSdk.Version for format.
		/// </param>
		/// <param name="directory">Directory service IP:Port</param>
		/// <param name="username">Username.</param>
		/// <param name="password">Password.</param>
		/// <param name="networkAdapterBinding">
		/// Network adapter MAC address that proxy will bind to.
		/// An empty address means, bind to first network adapter.
		/// </param>
		/// <param name="owner">The object requiring the proxy wrapper</param>
		/// <returns>GxProxyWrapper object</returns>
		public GxProxyWrapper GetProxy(string version, string directory, string username, string password,
			PhysicalAddress networkAdapterBinding, object owner)
		{
			lock (m_lock)
			{
				// Called while holding the lock, because GetSdkByVersion itself takes no lock on
				// the SDK dictionary.
				OmnicastSdk sdk = GetSdkByVersion(version);

				// Try to get a GxUIProxy instance object that was created before either
				// in the light proxy wrapper (same proxies), or in other GxProxyWrappers
				// objects that were created by call to SdkFactory.CreateProxyWrapper
				// (differently logged proxies).
				string key = version + ":" + directory + ":" + username + ":" + GetPasswordToken(password);

				GxProxyWrapper wrapper;
				if (this.m_proxyByWrappers.ContainsKey(key))
				{
					wrapper = this.m_proxyByWrappers[key];
					// A cached wrapper without a proxy is replaced by a new one under the same
					// key.
					if (wrapper.Proxy == null)
					{
						wrapper = CreateProxyWrapper(sdk, directory, username, password, networkAdapterBinding);
						this.m_proxyByWrappers[key] = wrapper;
					}
				}
				else
				{
					wrapper = CreateProxyWrapper(sdk, directory, username, password, networkAdapterBinding);
					this.m_proxyByWrappers.Add(key, wrapper);
				}

				// The reference is added under the lock, so a wrapper returned here is counted
				// before a pending dispose can check its count.
				wrapper.AddRef(owner);

				return wrapper;
			}
		}

		/// <summary>
		/// Create or obtain a previously created OmnicastSdk object.
		/// </summary>
		/// <param name="version">
		/// SDK version to use. See OmnicastFactory.Instance.OmnicastSdk.Version for format.
		/// </param>
		/// <returns>OmnicastSdk object.</returns>
		public OmnicastSdk GetSdkByVersion(string version)
		{
			OmnicastSdk sdk;
			if (this.m_sdkByVersion.ContainsKey(version))
			{
				sdk = this.m_sdkByVersion[version];
			}
			else
			{
				sdk = new OmnicastSdk(version);
				this.m_sdkByVersion.Add(version, sdk);
			}

			return sdk;
		}

		[DebugMethod]
		internal string GetProxiesStatus()
		{
			StringBuilder output = new StringBuilder();

			lock (m_lock)
			{
				output.AppendLine("List of proxies with their reference count ");
				output.AppendLine("------------------------------------------------");
				foreach (var proxy in this.m_proxyByWrappers)
				{
					output.Append("Proxy key: ");
					output.Append(proxy.Key);
					output.Append(", Ref count: ");
					output.Append(proxy.Value.ReferenceCounter);
					output.AppendLine();
				}
			}

			return output.ToString();
		}

		static T[] GetFieldAttributes<T>(Enum enumerationField) where T : Attribute
		{
			// Reads the attributes placed on the enum field itself, such as the one for
			// SecurityDesk, and not those on the enum type.
			FieldInfo fieldInfo = enumerationField.GetType().GetField(enumerationField.ToString());

			return fieldInfo.GetCustomAttributes(typeof(T), inherit: false) as T[];
		}

		/// <summary>
		/// Extract a list of initialization error handler from a Video Manager Application field.
		/// </summary>
		/// <param name="applicationType">The application field to inspect.</param>
		/// <returns>
		/// A collection of error handlers in their order of attributes in source code.
		/// </returns>
		/// <remarks>
		/// Any error in a fatal error handler should be reported, but call to report
		/// an error through a handler if skipped if no handler had been registered.
		/// </remarks>
		static IEnumerable<InitializationErrorHandlerAttribute.InitializationErrorHandlers> GetInitializationErrorHandlers(GxUIProxyWebWnd.ApplicationType applicationType)
		{
			// Every error handler declared for an application type impacts that application type.
			IEnumerable<InitializationErrorHandlerAttribute> errorHandlers = GetFieldAttributes<InitializationErrorHandlerAttribute>(applicationType);

			var result = new List<InitializationErrorHandlerAttribute.InitializationErrorHandlers>();

			foreach (InitializationErrorHandlerAttribute errorHandler in errorHandlers)
			{
				result.Add(errorHandler.HandlerType);
			}

			return result;
		}

		static string GetPasswordToken(string password)
		{
			return Convert.ToBase64String(s_passwordHasher.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty)));
		}

		static string GetMachineInformation()
		{
			return string.Format("{0} - {1}", Environment.MachineName, ApplicationName);
		}

		static void LogErrorToFileEngineeringLog(Guid faultingModule, string machineInformation, string message)
		{
		}

		static void LogErrorToWindowsEventLog(Guid faultingModule, string machineInformation, string message)
		{
			try
			{
				var logMessage = string.Format(
					"Critical error while executing application type specific initialization.\r\nFaulting module:{0}\r\nComputer information:{1}\r\n:Specific message: {2}",
					faultingModule, machineInformation, message);

				// Currently sources are discovered by 'GUID', i.e. and it's a very good idea to keep
				// the same 'SourceName' during any application life.
				if (!EventLog.SourceExists(faultingModule.ToString()))
				{
					// If the code fails here it's because there is no permission to create the source.
					EventLog.CreateEventSource(faultingModule.ToString(), "OmnicastSDK");
				}

				var log = new EventLog("OmnicastSDK");

				log.WriteEntry(logMessage, EventLogEntryType.Error);
			}
			catch
			{
				// We know there is not much we can do if this fails.
			}
		}

		/// <summary>
		/// The proxy is stored for the duration of initialization so that the graphic-log handler
		/// can reach it; it is always cleared in the finally block.
		/// </summary>
		void ApplicationTypeSpecificInitialization(GxUIProxy proxy)
		{
			m_currentProxy = proxy;

			try
			{
				// Configuration files are opened before the modules, and the same set of streams
				// is passed to every initialization method.
				IEnumerable<FileStream> configurationFiles = OpenConfigurationFiles(ApplicationType);
				IEnumerable<Assembly> modules = OpenModules(ApplicationType);

				foreach (Assembly module in modules)
				{
					InitializeModule(module, configurationFiles);
				}
			}
			catch (ApplicationSpecificInitializationException applicationSpecificInitializationException)
			{
				IEnumerable<InitializationErrorHandlerAttribute.InitializationErrorHandlers> errorHandlers = GetInitializationErrorHandlers(applicationSpecificInitializationException.ApplicationType);

				foreach (InitializationErrorHandlerAttribute.InitializationErrorHandlers errorHandler in errorHandlers)
				{
					// A failing handler does not stop the remaining handlers from running.
					try
					{
						LogError(errorHandler, applicationSpecificInitializationException.FaultingModule, applicationSpecificInitializationException.MachineInformation, applicationSpecificInitializationException.VerboseMessage);
					}
					catch
					{
						/* At this time there is not much we can do but find a way to continue gracefully. */
					}
				}
			}
			finally
			{
				m_currentProxy = null;
			}
		}

		/// <summary>
		/// Create new proxy wrapper.
		/// </summary>
		/// <param name="sdk">OmnicastSdk object to use to create a proxy wrapper.</param>
		/// <param name="directory">Directory service IP:Port used to log on.</param>
		/// <param name="username">Username used to log on.</param>
		/// <param name="password">Password used to log on. This parameter is not stored.</param>
		/// <param name="networkAdapterBinding">
		/// Network adapter MAC address that proxy will bind to.
		/// An empty address means, bind to first network adapter.
		/// </param>
		/// <returns>GxProxyWrapper object.</returns>
		GxProxyWrapper CreateProxyWrapper(OmnicastSdk sdk, string directory, string username, string password,
			PhysicalAddress networkAdapterBinding)
		{
			GxUIProxy gxUIProxy = null;
			try
			{
				// create the unmanaged object instance using the Omnicast SDK
				gxUIProxy = sdk.CreateObject<GxUIProxy>();
				gxUIProxy.CreateInstance();
			}
			catch (Exception ex)
			{
				//something failed, try to clean up unmanaged memory
				string lastError = "";

				if (gxUIProxy != null)
				{
					gxUIProxy.GetLastError(ref lastError);
				}
				this.Logger.TraceError("Error creating UI proxy wrapper in GxControlSupplier. Exception message: " + ex.Message + " Last error Message : " + lastError);
				throw new NotSupportedException("Error creating UI proxy wrapper in GxControlSupplier");
			}

			// PhysicalAddress.None means that no adapter is requested, and the proxy keeps its
			// default binding.
			if (!networkAdapterBinding.Equals(PhysicalAddress.None))
			{
				gxUIProxy.SetNetworkInfo(networkAdapterBinding);
			}

			// Perform application type specific initialization.
			ApplicationTypeSpecificInitialization(gxUIProxy);

			// Associate the unmanaged object instance to the wrapper and return the wrapper
			GxProxyWrapper proxyWrapper = new GxProxyWrapper(gxUIProxy, directory, username, password);
			// These handlers drive the delayed disposal; they are detached again in
			// DisposeProxyWrapper.
			proxyWrapper.ControlInUse += OnProxyInUse;
			proxyWrapper.ControlCompletelyReleased += OnProxyCompletelyReleased;

			return proxyWrapper;
		}

		/// <summary>
		/// <para>Disposes wrappers when their dispose timer hits 0</para>
		/// <para>Executes a dispose of a proxy wrapper that is or has been completely released (ref count to 0) and the timer that was started when it was released has finished.</para>
		/// <para>If the proxy was reused during the timer execution, it will have been removed from the timer dictionary, and won't be disposed.</para>
		/// </summary>
		/// <param name="wrapper">Wrapper instance to dispose.</param>
		void DisposeProxyWrapper(GxProxyWrapper wrapper)
		{
			// Queued on the message pump; by the time it runs, the wrapper may be in use again, so
			// the reference count is checked again under the lock.
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				lock (m_lock)
				{
					this.Logger.TraceInformation("Disposing of Proxy wrapper instance.");

					//Dispose the timer and stops it from being elapsed.
					if (wrapper.ReferenceCounter == 0)
					{
						this.Logger.TraceInformation("Proxy ref count is 0.  Disposing it.");
						// Only wrappers that went through a complete release have a timer, so this
						// lookup expects an entry for the wrapper.
						this.m_disposeTimers[wrapper].Dispose();
						this.m_disposeTimers.Remove(wrapper);

						wrapper.ControlCompletelyReleased -= OnProxyCompletelyReleased;
						wrapper.ControlInUse -= OnProxyInUse;

						if (wrapper.Proxy.IsLoggedOn)
						{
							wrapper.Proxy.LogOff();
						}

						wrapper.Dispose();

						//Also remove the wrapper from the proxy by wrapper collection.
						string keyToRemove = null;
						// A reverse lookup by reference, because the wrapper does not carry its
						// own key.
						foreach (KeyValuePair<string, GxProxyWrapper> pair in this.m_proxyByWrappers)
						{
							if (pair.Value == wrapper)
							{
								keyToRemove = pair.Key;
								break;
							}
						}

						if (!string.IsNullOrEmpty(keyToRemove))
						{
							this.m_proxyByWrappers.Remove(keyToRemove);
							this.Logger.TraceInformation("The proxy with the key \"{0}\" was disposed.", keyToRemove);
						}
						else
						{
							this.Logger.TraceInformation("The proxy was disposed, but it was not found in the proxy by wrappers collection.");
						}
					}
					else
					{
						this.Logger.TraceInformation("Proxy was not disposed because the ref count was not 0 when the timer was fired.");
					}
				}
			});
		}

		/// <summary>
		/// Retrieves the path of the Application-Specific Extensions files.
		/// </summary>
		/// <returns>Application-specific extension path.</returns>
		/// <exception cref="FileNotFoundException">Unable to find application specific extensions path.</exception>
		string GetApplicationSpecificExtensionsPath()
		{
			string extensionRepositoryPath = string.Empty;

			Assembly currentAssembly = Assembly.GetExecutingAssembly();
			if (currentAssembly != null)
			{
				// First look for the Extension folder in the same folder as this DLL.
				String path = Path.GetDirectoryName(currentAssembly.Location);
				extensionRepositoryPath = Path.Combine(path, ApplicationSpecificExtensionsSubFolderName);
			}

			// The folder next to this assembly is preferred; the entry assembly's folder is used
			// only when the first one is missing.
			if (extensionRepositoryPath.Length == 0 || !Directory.Exists(extensionRepositoryPath))
			{
				// Then look for the sub-folder from the current executing environment.
				Assembly entryAssembly = Assembly.GetEntryAssembly();
				String path = Path.GetDirectoryName(entryAssembly != null ? entryAssembly.Location : currentAssembly.Location);
				extensionRepositoryPath = Path.Combine(path, ApplicationSpecificExtensionsSubFolderName);

				if (!Directory.Exists(extensionRepositoryPath))
				{
					throw new FileNotFoundException(
						string.Format("Could not find a sub-folder with the name {0}",
							ApplicationSpecificExtensionsSubFolderName));
				}
			}

			return extensionRepositoryPath;
		}

		/// <summary>
		/// Activate the sub-parts of an extension found in a module.
		/// </summary>
		/// <param name="module">
		/// The application-specific extension module. The module is loaded and activated only once per application.
		/// </param>
		/// <param name="configurationFiles">
		/// Configuration file(s) for the extension module. Multiple configuration files are possible.
		/// </param>
		/// <remarks>
		/// Activating sub-parts of extensions involves several activation types.
		/// It could be the creation of an Omnicast Sdk plugin, a graphical plugin to enhance Security desk visual appearance, or anything
		/// that require activation of extensions fed by the Omnicast Extension Framework.
		/// </remarks>
		void InitializeModule(Assembly module, IEnumerable<FileStream> configurationFiles)
		{
			// Every type in the module that has a public method with this name is activated;
			// instance methods need a public parameterless constructor.
			IEnumerable<MethodInfo> initializationMethods =
				from type in module.GetTypes()
				where type.GetMethod("InitializationFromOmnicastSDK") != null
				select type.GetMethod("InitializationFromOmnicastSDK");

			foreach (MethodInfo initializationMethod in initializationMethods)
			{
				if (initializationMethod.IsStatic)
				{
					// Each configuration stream becomes a separate argument, so the method's
					// parameter count must match the number of opened files.
					initializationMethod.Invoke(null, configurationFiles.ToArray());
				}
				else
				{
					Type declaringType = initializationMethod.DeclaringType;
					object declaringInstance = Activator.CreateInstance(declaringType);

					initializationMethod.Invoke(declaringInstance, configurationFiles.ToArray());
				}
			}
		}

		/// <summary>
		/// Dispatch an error message to a specific log/report handler.
		/// </summary>
		/// <param name="handler">The type of error handler to use.</param>
		/// <param name="faultingModule">The faulting module.</param>
		/// <param name="machineInformation">The machine where the error occured.</param>
		/// <param name="message">The message to log.</param>
		void LogError(InitializationErrorHandlerAttribute.InitializationErrorHandlers handler, Guid faultingModule,
			string machineInformation, string message)
		{
			switch (handler)
			{
				case InitializationErrorHandlerAttribute.InitializationErrorHandlers.GraphicLog:
					LogErrorToOnlineEngineeringLog(faultingModule, machineInformation, message);
					break;
				case InitializationErrorHandlerAttribute.InitializationErrorHandlers.FileLog:
					LogErrorToFileEngineeringLog(faultingModule, machineInformation, message);
					break;
				case InitializationErrorHandlerAttribute.InitializationErrorHandlers.WindowsEvent:
					LogErrorToWindowsEventLog(faultingModule, machineInformation, message);
					break;
				default:
					throw new ArgumentOutOfRangeException("handler");
			}
		}

		void LogErrorToOnlineEngineeringLog(Guid faultingModule, string machineInformation, string message)
		{
			try
			{
				// Only usable while ApplicationTypeSpecificInitialization is running;
				// m_currentProxy is null outside it.
				m_currentProxy.AddBookmark(faultingModule, machineInformation, false);
			}
			catch
			{
				// We know there is not much we can do if this fails.
			}
		}

		/// <summary>
		/// Search the directory of the extension repository for configuration files related to this application.
		/// </summary>
		/// <param name="applicationType">Parent application.</param>
		/// <exception cref="ApplicationSpecificInitializationException">Missing mandatory configuration file.</exception>
		/// <returns>A collection of configuration file found.</returns>
		IEnumerable<FileStream> OpenConfigurationFiles(GxUIProxyWebWnd.ApplicationType applicationType)
		{
			DependentConfigurationAttribute[] configurationFileDependencies =
				GetFieldAttributes<DependentConfigurationAttribute>(applicationType);

			var configurationStreams = new List<FileStream>();
			try
			{
				string extensionRepositoryPath = null;
				foreach (DependentConfigurationAttribute configurationFileDependency in configurationFileDependencies)
				{
					// The extension path is looked up only when at least one configuration file is
					// declared.
					if (extensionRepositoryPath == null)
					{
						extensionRepositoryPath = GetApplicationSpecificExtensionsPath();
					}

					var configurationFile = Path.Combine(extensionRepositoryPath,
						configurationFileDependency.ConfigurationFile);
					if (File.Exists(configurationFile))
					{
						// Opened streams are handed over to the module initialization methods.
						configurationStreams.Add(new FileStream(configurationFile, FileMode.Open, FileAccess.Read));
					}
					else
					{
						// At this point, it is expected that the module which depends on this file does not exists... try to find it.
						if (configurationFileDependency.Mandatory)
						{
							DependentModuleAttribute[] moduleDependencies =
								GetFieldAttributes<DependentModuleAttribute>(applicationType);

							foreach (DependentModuleAttribute moduleDependency in moduleDependencies)
							{
								if (moduleDependency.Mandatory)
								{
									throw new ApplicationSpecificInitializationException(applicationType,
										moduleDependency.ModuleIdentifier, GetMachineInformation(),
										string.Format("Mandatory configuration file not found ({0})",
											configurationFileDependency.ConfigurationFile));
								}
							}
						}
					}
				}
			}
			catch (FileNotFoundException fileNotFoundException)
			{
				foreach (DependentConfigurationAttribute configurationFileDependency in configurationFileDependencies)
				{
					if (configurationFileDependency.Mandatory)
					{
						DependentModuleAttribute[] moduleDependencies =
							GetFieldAttributes<DependentModuleAttribute>(applicationType);

						foreach (DependentModuleAttribute moduleDependency in moduleDependencies)
						{
							if (moduleDependency.Mandatory)
							{
								throw new ApplicationSpecificInitializationException(applicationType,
									moduleDependency.ModuleIdentifier, GetMachineInformation(),
									fileNotFoundException.Message);
							}
						}
					}
				}

				// When the extensions folder is missing and nothing is mandatory, initialization
				// continues with no configuration files.
				return new List<FileStream>();
			}

			return configurationStreams;
		}

		/// <summary>
		/// Search the directory of the extension repository for modules (plugins) related to this application.
		/// </summary>
		/// <param name="applicationType">Parent application.</param>
		/// <exception cref="ApplicationSpecificInitializationException">Missing mandatory module.</exception>
		/// <returns>A collection of opened assembly modules/extensions</returns>
		IEnumerable<Assembly> OpenModules(GxUIProxyWebWnd.ApplicationType applicationType)
		{
			DependentModuleAttribute[] moduleDependencies = GetFieldAttributes<DependentModuleAttribute>(applicationType);

			var modules = new List<Assembly>();

			string extensionRepositoryPath = null;

			foreach (DependentModuleAttribute moduleDependency in moduleDependencies)
			{
				if (extensionRepositoryPath == null)
				{
					try
					{
						extensionRepositoryPath = GetApplicationSpecificExtensionsPath();
					}
					catch (FileNotFoundException fileNotFoundException)
					{
						if (moduleDependency.Mandatory)
						{
							throw new ApplicationSpecificInitializationException(applicationType,
								moduleDependency.ModuleIdentifier, GetMachineInformation(), fileNotFoundException.Message);
						}

						// Optional modules are skipped when the extensions folder cannot be found;
						// the path lookup is tried again for the next dependency.
						continue;
					}
				}

				string[] dynamicLinkLibraryFiles = Directory.GetFiles(extensionRepositoryPath, "*.dll");

				bool moduleIdentified = false;
				foreach (string dynamicLinkLibraryFile in dynamicLinkLibraryFiles)
				{
					// Every DLL in the folder is loaded for each dependency, even ones that do not
					// declare it.
					Assembly assembly = Assembly.LoadFrom(Path.Combine(extensionRepositoryPath, dynamicLinkLibraryFile));
					if (assembly != null)
					{
						object[] moduleDeclarations = assembly.GetCustomAttributes(true);

						foreach (object moduleDeclaration in moduleDeclarations)
						{
							var detailedModuleDeclaration = moduleDeclaration as DependentModuleAttribute;
							if (detailedModuleDeclaration != null && detailedModuleDeclaration.ModuleIdentifier == moduleDependency.ModuleIdentifier)
							{
								// Found a module that is related to the current application.
								modules.Add(assembly);
								moduleIdentified = true;
								break;
							}
						}
					}
				}

				// A module counts as found only when its assembly-level attribute carries the same
				// module identifier.
				if (!moduleIdentified && moduleDependency.Mandatory)
				{
					throw new ApplicationSpecificInitializationException(applicationType,
						moduleDependency.ModuleIdentifier, GetMachineInformation(),
						string.Format("Mandatory application specific module {0} could not be found",
							moduleDependency.ModuleIdentifier));
				}
			}
			return modules;
		}
		#endregion Methods
	}
}
