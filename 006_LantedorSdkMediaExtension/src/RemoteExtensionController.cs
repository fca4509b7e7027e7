/*
 * Controls an extension whose session lives in another process, reaching it through a pooled
 * IRemoteExtensionSession service matched by session token. The constructor requests the service
 * asynchronously, and OnGetService stores the wrapper, subscribes to its events and sets
 * m_wrapperSet. If the remote session is lost, the controller releases the wrapper and asks the
 * pool again; if it closes by itself, the controller unloads. Custom messages flow both ways:
 * local ones are forwarded to the remote service, and remote ones are marked non-local before
 * being propagated here. m_cleanupLock serialises disposal, service arrival, closing and loss so
 * they cannot interleave.
 */
using System;
using System.Threading;
using Lantedor.Media.ExternalServices;
using Lantedor.ServiceModel;
using Lantedor.Sdk.Media.Extension.Contract;

namespace Lantedor.Sdk.Media.Extension
{
  internal sealed class RemoteExtensionController : ExtensionController
  {
    /// <summary>
    /// Signalled once a service wrapper has been obtained, and reset while a lost service is being
    /// replaced.
    /// </summary>
    private readonly ManualResetEvent m_wrapperSet;
    private readonly object m_cleanupLock = new object();
    private ServiceWrapper<IRemoteExtensionSession> m_remoteSessionWrapper;
    private Action m_unsubscriber;
    private bool m_disposed;

    public RemoteExtensionController(ExtensionSession session, ContractDeclaration declaration)
      : base(session, declaration)
    {
      m_wrapperSet = new ManualResetEvent(false);
      RemoteSessionServicePool.Instance.BeginGetService(IsProperRemoteSession, OnGetService, null);
    }

    protected override void OnDispose()
    {
      // m_disposed is set under the lock, so a service that arrives later in OnGetService is
      // released instead of kept.
      lock (m_cleanupLock)
      {
        m_disposed = true;
        m_wrapperSet.Close();
        m_wrapperSet.Dispose();

        if (m_remoteSessionWrapper != null)
        {
          try
          {
            // Asks the remote process to destroy the extension's service. Errors are only logged,
            // so local cleanup still runs.
            m_remoteSessionWrapper.Service.DisposeExtension(Name);
          }
          catch (Exception e)
          {
            Logger.TraceWarning(e, "Could not dispose the extension in the remote process");
          }
          RemoveServiceFromRemoteSession();
          ReleaseServiceResources(false);
        }

        m_unsubscriber = null;
      }
    }

    private void OnCustomMessageReceived(object sender, Contract.CustomMessageEventArgs e)
    {
      e.Message.IsLocal = false;
      PropagateCustomMessage(e.Message);
    }

    private void OnExtensionLost(object sender, ServiceLostEventArgs e)
    {
      Logger.TraceDebug("remote extension {0} was lost for the following reason: {1}", e.ServiceUri, e.Reason);
      RemoveServiceFromRemoteSession();
      InvokeExtensionLost();
    }

    private void OnExtensionUnhandledException(object sender, SerializableExceptionEventArgs e)
    {
      RaiseUnhandledException(e.Exception);
    }

    private void OnGetService(IAsyncResult ar)
    {
      lock (m_cleanupLock)
      {
        try
        {
          // On failure the wrapper stays null, so the release and usage checks elsewhere treat the
          // controller as having no service.
          m_remoteSessionWrapper = RemoteSessionServicePool.Instance.EndGetService(ar);
          m_remoteSessionWrapper.RequestServiceUsage += OnRequestRemoteSessionUsage;
          m_remoteSessionWrapper.ServiceLost += OnRemoteSessionLost;
          m_remoteSessionWrapper.Service.SessionClosing += OnRemoteSessionClosing;
          m_remoteSessionWrapper.Service.UnhandledException += OnExtensionUnhandledException;
          m_remoteSessionWrapper.Service.CustomMessageReceived += OnCustomMessageReceived;
        }
        catch (Exception e)
        {
          Logger.TraceError(e, "Could not get a remote session controller service.");
          m_remoteSessionWrapper = null;
        }

        // If the controller was disposed while the request was pending, the newly obtained service
        // goes straight back to the pool.
        if (m_disposed)
        {
          ReleaseServiceResources(false);
          return;
        }

        m_wrapperSet.Set();
      }
    }

    private void OnRemoteSessionClosing(object sender, EventArgs e)
    {
      Logger.TraceDebug("Service is closing by itself");

      lock (m_cleanupLock)
      {
        // Ignored once the controller is unloaded, so a repeated closing notice does nothing.
        if (IsUnloaded) return;

        ReleaseServiceResources(false);
        UnloadController();
      }
    }

    private void OnRemoteSessionLost(object sender, EventArgs e)
    {
      Logger.TraceDebug("Service was destroyed and the controller is being warned");

      lock (m_cleanupLock)
      {
        // fromError true tells the pool the service failed, and a replacement is requested only
        // while the controller is neither disposed nor unloaded.
        ReleaseServiceResources(true);

        if (IsDisposed || IsUnloaded) return;

        m_wrapperSet.Reset();
        RemoteSessionServicePool.Instance.BeginGetService(IsProperRemoteSession, OnGetService, null);
      }
    }

    private void OnRequestRemoteSessionUsage(object sender, ServiceUsageEventArgs e)
    {
      // Answers the pool's usage query. When the controller is disposed, unloaded or has no
      // wrapper, no usage is set and a warning is logged instead.
      if (!IsDisposed && !IsUnloaded && m_remoteSessionWrapper != null)
      {
        e.SetUsage("Available");
      }
      else
      {
        Logger.TraceWarning("Unused service identified. The remote session will be disposed");
      }
    }

    public override IMediaExtension Create(IExtensionContract contract, Type mediaExtensionType, Type clientImplementationType, string friendlyName)
    {
      // We don't support out of process for client media extension.
      throw new NotImplementedException("Currently we do not support out of process for client media extension.");
    }

    public override void ReceiveCustomMessage(Contract.CustomMessage message)
    {
      // Messages marked non-local, such as those received from the remote process, are not sent
      // back to it.
      if (!message.IsLocal)
        return;

      // If the service has not arrived yet, the message is not sent, and nothing waits on
      // m_wrapperSet.
      if (m_remoteSessionWrapper != null)
      {
        try
        {
          m_remoteSessionWrapper.Service.PropagateCustomMessage(message);
        }
        catch (Exception e)
        {
          Logger.TraceWarning(e, "Could not send message to remote process");
        }
      }
    }

    private bool IsProperRemoteSession(ServiceWrapper<IRemoteExtensionSession> wrapper)
    {
      // The pool hands out only a service whose session token equals this controller's session
      // token.
      return wrapper.Service.SessionToken.Equals(Session.SessionToken);
    }

    private void ReleaseServiceResources(bool fromError)
    {
      if (m_unsubscriber != null)
      {
        // Each field is cleared after use, so a second call finds nothing to release.
        m_unsubscriber();
        m_unsubscriber = null;
      }

      if (m_remoteSessionWrapper != null)
      {
        m_remoteSessionWrapper.Service.SessionClosing -= OnRemoteSessionClosing;
        m_remoteSessionWrapper.Service.UnhandledException -= OnExtensionUnhandledException;
        m_remoteSessionWrapper.Service.CustomMessageReceived -= OnCustomMessageReceived;

        m_remoteSessionWrapper.ServiceLost -= OnRemoteSessionLost;
        m_remoteSessionWrapper.RequestServiceUsage -= OnRequestRemoteSessionUsage;

        RemoteSessionServicePool.Instance.ReleaseService(m_remoteSessionWrapper, fromError);
        m_remoteSessionWrapper = null;
      }
    }

    private void RemoveServiceFromRemoteSession()
    {
      try
      {
        // All exceptions are swallowed, including one from a null wrapper, so loss and disposal
        // handling always continue.
        m_remoteSessionWrapper.Service.Remove(Name);
      }
      catch
      {
      }
    }
  }
}
