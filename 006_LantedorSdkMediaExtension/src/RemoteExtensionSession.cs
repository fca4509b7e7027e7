/*
 * Runs as a published service in the process that hosts extensions out of process, owning one
 * local ExtensionSession for a given token. SetEligibleContracts must be called before
 * CreateService or Remove, because it builds the SessionRegistrar from the supplied declarations
 * and opens the session. It also subscribes to the session's ending, exceptions and custom
 * messages. CreateService publishes one service per extension type and session and returns its
 * URI, and DisposeExtension destroys it by the same name. Messages cross in both directions, with
 * the IsLocal flag marking which side sent them.
 */
using System;
using Lantedor.Media.Capabilities;
using Lantedor.Media.MediaExtensions;
using Lantedor.ServiceModel;
using Lantedor.ServiceModel.Publishing;

namespace Lantedor.Sdk.Media.Extension
{
  internal sealed class RemoteExtensionSession : LantedorService, IRemoteExtensionSession
  {
    private SessionRegistrar m_registrar;
    private ExtensionSession m_session;
    private MediaToken m_sessionToken;
    public bool HasEligibleContracts => m_registrar != null && !IsDisposed;

    /// <summary>
    /// The setter wraps the given token with in-process hosting capabilities, so the stored token
    /// is not the one assigned.
    /// </summary>
    public MediaToken SessionToken { get => m_sessionToken; set => m_sessionToken = new MediaToken(value, HostingCapabilities.InProcess); }

    protected override void OnDispose()
    {
      if (m_session != null)
      {
        m_session.Ended -= OnSessionEnded;
        m_session.UnhandledException -= OnUnhandledException;
        m_session.CustomMessageReceived -= OnLocalMessageReceived;
      }

      if (m_registrar != null)
      {
        m_registrar.Dispose();
      }

      base.OnDispose();
    }

    private void OnLocalMessageReceived(object sender, Contract.CustomMessageEventArgs e)
    {
      // Only messages raised inside this process go out; those pushed in through
      // PropagateCustomMessage are marked non-local and stop here.
      if (!e.Message.IsLocal)
        return;

      CustomMessageReceived?.Invoke(this, new Contract.CustomMessageEventArgs(e.Message));
    }

    private void OnSessionEnded(object sender, EventArgs e)
    {
      CloseSession();
    }

    private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      UnhandledException?.Invoke(this, new SerializableExceptionEventArgs(((Exception)e.ExceptionObject)));
    }

    public event EventHandler<Contract.CustomMessageEventArgs> CustomMessageReceived;

    public event EventHandler SessionClosing;

    public event EventHandler<SerializableExceptionEventArgs> UnhandledException;

    public void CloseSession()
    {
      // Listeners get SessionClosing before the service destroys itself.
      SessionClosing?.Invoke(this, EventArgs.Empty);

      AutoDestroy();
    }

    public string CreateService<TExtension>(string friendlyName) where TExtension : IMediaExtension
    {
      ContractDeclaration declaration = m_registrar.GetDeclaredContract(typeof(TExtension));

      string serviceName = GetFullyQualifiedServiceName(declaration.ExtensionName);

      // Repeated calls for the same extension and token reuse the existing service and only return
      // its URI.
      if (!ServiceDomain.ServiceExists(serviceName))
      {
        var extension = (IMediaExtension)ServiceDomain.CreateService(declaration.ClassType, serviceName, null);
        extension.FriendlyName = friendlyName;
        extension.IsHostedRemotely = true;
        m_session.Set(declaration, extension);
      }

      // For example, domain id D and service name Ext.T give /D/Ext.T.
      string serviceUri = string.Format("/{0}/{1}", ServiceDomain.ServiceDomainId, serviceName);

      return serviceUri;
    }

    public void DisposeExtension(string extensionName)
    {
      try
      {
        string serviceName = GetFullyQualifiedServiceName(extensionName);
        // A service that no longer exists counts as already destroyed.
        ServiceDomain.DestroyService(serviceName);
      }
      catch (ServiceNotFoundException)
      {
      }
    }

    public void PropagateCustomMessage(Contract.CustomMessage message)
    {
      message.IsLocal = false;
      m_session?.PropagateCustomMessage(null, message);
    }

    public void Remove(string extensionName)
    {
      if (m_session == null) return;
      ContractDeclaration declaration = m_registrar.GetDeclaredContract(extensionName);
      try
      {
        // A session that is already disposed is ignored silently.
        m_session.Remove(declaration.InterfaceType);
      }
      catch (ObjectDisposedException)
      {
      }
    }

    public void SetEligibleContracts(ContractDeclaration[] declarations)
    {
      var registrar = new SessionRegistrar();

      foreach (ContractDeclaration declaration in declarations)
      {
        registrar.Declare(declaration.InterfaceType, declaration);
      }

      m_registrar = registrar;
      m_session = m_registrar.GetSession(SessionToken);
      m_session.Ended += OnSessionEnded;
      m_session.UnhandledException += OnUnhandledException;
      m_session.CustomMessageReceived += OnLocalMessageReceived;
      m_session.IsRemote = true;
    }

    private string GetFullyQualifiedServiceName(string serviceName)
    {
      // Joins name and token, so extension Ext with token T gives Ext.T, which gives each session
      // its own service name.
      return string.Format(string.Format("{0}.{1}", serviceName, SessionToken));
    }
  }
}
