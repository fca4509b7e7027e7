namespace Lantedor.Media.Extensions.Omnicast.ActiveX
{
    using System;
    using System.Text.RegularExpressions;
    using System.Windows;

    using Lantedor.Omnicast.Sdk;
    using Lantedor.Omnicast.Sdk.Advanced;
    using Lantedor.Omnicast.Sdk.Errors;
    using Lantedor.Omnicast.Sdk.Events;
    using Lantedor.Omnicast.Sdk.Types;
    using Lantedor.Omnicast.Sdk.GxEvents;

    using Lantedor.Diagnostics.Logging;

    /// <summary>
    /// This class wraps a GX proxy
    /// added a <see cref="GxControlWrapper.AddRef"/> / <see cref="GxControlWrapper.Release"/> mechanism
    /// Once disposed, the GX proxy is destroyed
    /// </summary>
    internal class GxProxyWrapper : GxControlWrapper
    {
        #region Constants

        /// <summary>
        /// Failover settings are stored per directory under this key; LogOnAsynch adds a subkey
        /// built from the directory name.
        /// </summary>
        private const string PersistencePath = @"HKEY_CURRENT_USER\Software\Lantedor\Security Center\OmnicastFailOverList";

        #endregion

        #region Members

        /// <summary>
        /// Wrapper's synchronization root
        /// </summary>
        private readonly object m_lock = new object();
        /// <summary>
        /// This lock is separate from the one in the base class, so reference counting and proxy
        /// state do not block each other.
        /// </summary>
        private Boolean m_isDisposed;
        /// <summary>
        /// Set while a logon is pending and cleared by any of the three proxy logon outcomes, so
        /// further LogOnAsynch calls do nothing until an outcome arrives.
        /// </summary>
        private Boolean m_isLoggingOn;
        private ILogger m_Logger;

        public event EventHandler ProxyLoggedOff;

        public event EventHandler ProxyLoggedOn;

        public event EventHandler<ErrorEventArgs> ProxyLogOnFailed;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance is logged on.
        /// </summary>
        /// <value><c>true</c> if this instance is logged on; otherwise, <c>false</c>.</value>
        public bool IsLoggedOn
        {
            get
            {
                lock (SynchRoot)
                {
                    // After Dispose the proxy is null and this reports false instead of throwing.
                    return (Proxy != null) ? Proxy.IsLoggedOn : false;
                }
            }
        }

        /// <summary>
        /// Gets the GX proxy.
        /// </summary>
        /// <value>The proxy.</value>
        public GxUIProxy Proxy { get; private set; }

        public object SynchRoot
        {
            get { return m_lock; }
        }

        /// <summary>
        /// The IP address and the port number of the machine where to connect 
        /// to e.g. "192.168.2.88:5500".
        /// </summary>
        private string Directory
        {
            get;set;
        }

        /// <summary>
        /// The password to connect to the Omnicast directory (eg Archiver).
        /// </summary>
        private string Password
        {
            get;set;
        }

        /// <summary>
        /// The user name to connect to the Omnicast directory (eg Archiver).
        /// </summary>
        private string Username
        {
            get; set;
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="GxProxyWrapper"/> class.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        public GxProxyWrapper(GxUIProxy proxy, string directory, string username, string password)
        {
            Guard.ArgumentNotNull(proxy, "proxy");
            Directory = directory;
            Username = username;
            Password = password;
            Proxy = proxy;
            // These handlers are detached in Dispose before the proxy is destroyed.
            Proxy.LoggedOff += OnProxyLoggedOff;
            Proxy.LoggedOn += OnProxyLoggedOn;
            Proxy.LogOnFailed += OnProxyLogOnFailed;
            m_Logger = GlobalLogManager.GetClassLogger(typeof(GxProxyWrapper));
        }

        #endregion

        #region Methods

        public override void Dispose()
        {
            // The flag is checked outside the lock, so Dispose is idempotent only when calls do
            // not overlap.
            if (!m_isDisposed)
            {
                lock (SynchRoot)
                {
                    if (Proxy != null)
                    {
                        Proxy.LoggedOff -= OnProxyLoggedOff;
                        Proxy.LoggedOn -= OnProxyLoggedOn;
                        Proxy.LogOnFailed -= OnProxyLogOnFailed;
                        // The proxy is destroyed before it is disposed and then dropped, so later
                        // calls see a null proxy and do nothing.
                        Proxy.Destroy();
                        Proxy.Dispose();
                        Proxy = null;
                    }
                }

                m_isDisposed = true;
            }

            GC.SuppressFinalize(this);
        }

        private void OnProxyLoggedOff(object sender, EventArgs e)
        {
            m_isLoggingOn = false;
            ProxyLoggedOff.Raise(this, EventArgs.Empty);
        }

        private void OnProxyLoggedOn(object sender, EventArgs e)
        {
            m_isLoggingOn = false;
            ProxyLoggedOn.Raise(this, EventArgs.Empty);
        }

        private void OnProxyLogOnFailed(object sender, ErrorEventArgs e)
        {
            m_isLoggingOn = false;
            ProxyLogOnFailed.Raise(this, e);
        }

        /// <summary>
        /// Connects to the Omnicast directory (eg Directory)
        /// </summary>
        public void LogOnAsynch()
        {
           lock (SynchRoot)
           {
              if ((m_isLoggingOn == false) && (Proxy != null))
              {
                 // An empty directory is stored under "localhost", but the raw value, which may be
                 // empty, is still passed to LogOn.
                 string directory = string.IsNullOrEmpty(Directory) ? "localhost" : Directory;
                 var regex = new Regex("[^a-zA-Z0-9._ -]");

                 // IMPORTANT: At Lantedor, we "sanitize" all the registry paths used.
                 directory = regex.Replace(directory, "_");

                 string registryPath = string.Format("{0}\\{1}", PersistencePath, directory);
                 // This is set before the proxy calls, so the logon counts as pending even if
                 // setting the registry path fails.
                 m_isLoggingOn = true;
                 // Failover support is turned on before the persistence path is set and before
                 // logging on.
                 Proxy.EnableFOS(true, false);
                 try
                 {
                    Proxy.RegistryPersistence = registryPath;
                 }
                 catch (Exception)
                 {
                    string userName = string.Format("{0}\\{1}", Environment.UserDomainName, Environment.UserName);
                    string errorMessage = string.Format("Access is denied to registry key '{0}' for user {1}. {2}", registryPath, userName, Environment.NewLine);

                    if (m_Logger != null)
                    {
                       m_Logger.TraceError(errorMessage);
                    }
                 }
               
                 Proxy.LogOn(Directory, Username, Password, false);

              }
            }
        }

        public override string ToString()
        {
            return Directory + ":" + Username;
        }
        #endregion
    }
}
