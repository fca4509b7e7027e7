using Lantedor.Diagnostics.Logging;
using Lantedor.Media.Capabilities;
using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Extension.Contract;
using System;
using Lantedor.Net.Streaming.Proxy;
using Lantedor.ServiceModel;
using Lantedor.ServiceModel.Publishing;
using IExtensionContract = Lantedor.Sdk.Media.Extension.Contract.IExtensionContract;

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// Takes care of invoking external media extension member
    /// </summary>
    internal abstract class ExtensionController :
        IExtensionFactory,
        Contract.IHostingContext,
        IDisposable
    {
        #region Fields
        protected readonly IExtensionSession Session;
        protected readonly ContractDeclaration ContractDeclaration;
        protected IMediaExtension Extension;

        protected readonly ILogger Logger;
        protected bool IsDisposed;

        private readonly object m_instanceLock = new object();

        protected bool IsUnloaded;

        #endregion

        #region IExtensionFactory Members

        /// <summary>
        /// Gets the name of the extension this factory provides.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return ContractDeclaration.ExtensionName; }
        }

        /// <summary>
        /// Create an extension according to the &lt;code&gt;declaration&lt;/code&gt;
        /// </summary>
        /// <param name="contract">The contract.</param>
        /// <param name="mediaExtensionType">Type of the media extension.</param>
        /// <param name="clientImplementationType">Type of the client implementation.</param>
        /// <param name="friendlyName">Name of the friendly.</param>
        /// <returns>
        /// An instance of the newly created extension.
        /// </returns>
        public abstract IMediaExtension Create(IExtensionContract contract, Type mediaExtensionType,
                                               Type clientImplementationType, string friendlyName);

        #endregion

        /// <summary>
        /// This event is fired when the underlying object is abandoned for some reason.
        /// </summary>
        public event EventHandler<ExtensionLostEventArgs> ExtensionLost;

        /// <summary>
        /// This event is fired when the object thinks it cannot handle an exception and recommends that <see cref="ExtensionSession"/> be disposed by sender.
        /// This can happen when the object is an external object and it calls in an API, which calls back into a same instance of a <see cref="ExtensionSession"/>.
        /// Attempting to raise an exception directly would result in the wrong exception to be raised since we cannot stack two exception before unmanaged code.
        /// </summary>
        public event EventHandler<UnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Raises the unhandled exception event.
        /// </summary>
        /// <param name="exception">The unhandled exception.</param>
        public void RaiseUnhandledException(Exception exception)
        {
            // The handler is copied to a local so an unsubscribe between the check and the call
            // cannot cause a null call. With no subscriber the exception is dropped here. The
            // session's handler rethrows it when nothing listens there.
            EventHandler<UnhandledExceptionEventArgs> eventHandler = UnhandledException;
            if (eventHandler != null) eventHandler(this, new UnhandledExceptionEventArgs(exception, false));
        }

        /// <summary>
        /// Gets the session identifier. This is a unique identifier for a given instance of a <see cref="ExternalEngine"/>
        /// </summary>
        /// <value>The session identifier.</value>
        public string SessionId
        {
            get { return Session.SessionToken.ToString(); }
        }

        #region ctor
        protected ExtensionController(IExtensionSession session, ContractDeclaration declaration)
        {
            Logger = GlobalLogManager.CreateInstanceLogger(this);
            Session = session;

            ContractDeclaration = declaration;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // Finalize is not implemented (we don't have unmanaged resource to free).
        }

        private void Dispose(bool disposing)
        {
            if (IsDisposed)
                return; // Already disposed!

            IsDisposed = true;

            // OnDispose runs before the logger is disposed, so subclasses can still log while
            // tearing down.
            if (disposing)
            {
                // Dispose of managed resources.
                OnDispose();
                Logger.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Called when [dispose].
        /// </summary>
        protected abstract void OnDispose();

        #region static factory

        public static ExtensionController Create(ExtensionSession session, MediaToken token, ContractDeclaration declaration)
        {
            HostingCapabilities capabilities = token.GetAppliableCapabilities(declaration.HostingCapabilities);
            // Out of process is chosen only when the token still grants the OutOfProcess bit after
            // filtering the declared capabilities. Otherwise the extension runs in process.
            if ((capabilities & HostingCapabilities.OutOfProcess) == HostingCapabilities.OutOfProcess)
            {
                return new RemoteExtensionController(session, declaration);
            }
            return new LocalExtensionController(session, declaration);
        }

        #endregion

        #region IExtensionController Members

        public IMediaExtension Get(Type extensionType, ContractDeclaration contract, string friendlyName)
        {
            IMediaExtension mediaExtension;
            // The lock covers the unloaded check, instantiation and the first Set, so two callers
            // cannot both become the stored Extension.
            lock (m_instanceLock)
            {
                if (IsUnloaded)
                {
                    throw new ExtensionContractException("Extension controller is unloaded, the extension is not accessible anymore");
                }

                try
                {
                    // Any exception from instantiation is wrapped, including ones not caused by
                    // the constructor.
                    mediaExtension = contract.InstanciateFromController(this, friendlyName);
                }
                catch (Exception e)
                {
                    throw new ExtensionContractException("Could not make an instance of type " + contract.ClassType +
                                                         " either it does not have a default constructor, or its default constructor throwed an exception", e);
                }

                // Only the first instance is kept as Extension. Later instances are still
                // returned, but custom messages reach only the first.
                if (Extension == null)
                {
                    Set(mediaExtension);
                }
            }
            return mediaExtension;
        }

        #endregion

        #region IHostingContext
        /// <exception cref="MediaExtensionException">MediaExtensionException</exception>
        IMediaExtension Contract.IHostingContext.Load(Type type)
        {
            // A null friendly name is passed. The extension is created in the same session as the
            // caller.
            return Session.Get(type, null);
        }

        /// <exception cref="MediaExtensionException">MediaExtensionException</exception>
        void Contract.IHostingContext.Unload(IMediaExtension extension)
        {
            // The flag is set before removal, so any later Get on this controller throws
            // ExtensionContractException. The session disposes this controller during Remove.
            IsUnloaded = true;
            Session.Remove(extension);
        }

        /// <summary>
        /// Raises the <see cref="E:ExtensionLost"/> event.
        /// </summary>
        protected void InvokeExtensionLost()
        {
            if (ExtensionLost != null)
            {
                ExtensionLost(this, new ExtensionLostEventArgs(ContractDeclaration));
            }
        }

        /// <summary>
        /// Unloads the controller.
        /// </summary>
        protected void UnloadController()
        {
            // Setting the flag first blocks new Get calls while the session disposes and drops
            // this controller.
            IsUnloaded = true;
            Session.Remove(this);
        }
        #endregion

        /// <summary>
        /// Propagates the custom message.
        /// 
        /// </summary>
        /// <param name="message">The message.</param>
        protected void PropagateCustomMessage(CustomMessage message)
        {
            Session.PropagateCustomMessage(this, message);
        }

        #region IHostingContext Members
        public void PropagateCustomMessage(object content)
        {
            // Marked local and tagged with this contract's interface type. The session forwards it
            // to every other controller, never back to this one.
            PropagateCustomMessage(new CustomMessage(content) { IsLocal = true, Source = ContractDeclaration.InterfaceType });
        }

        /// <summary>
        /// Receives an asynchronous message.
        /// </summary>
        /// <param name="message"></param>
        public virtual void ReceiveCustomMessage(CustomMessage message)
        {
            if (Extension != null)
                Extension.ReceiveCustomMessage(message);
        }
        #endregion

        public void Set(IMediaExtension extension)
        {
            Extension = extension;
        }
    }
}
