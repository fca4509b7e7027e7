/*
 * Keeps one extension controller per contract extension name for a single media token, creating
 * controllers lazily from the session registrar's contract declarations and handing out extensions
 * through them. Controllers report lost extensions and unhandled exceptions back to the session,
 * which removes the affected controller and re-raises the events to its own subscribers. Custom
 * messages from one controller fan out to every other controller and then to
 * CustomMessageReceived. When the last controller is removed, the session marks itself unused and
 * raises Ended once; from then on Get and Set throw ObjectDisposedException.
 */
using Lantedor.Diagnostics.Logging;
using Lantedor.Media.Capabilities;
using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Extension.Contract;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// Session for all your extensions.
    /// </summary>
    internal sealed class ExtensionSession : IDisposable, IExtensionSession
    {
        /// <summary>
        /// Keyed by ContractDeclaration.ExtensionName, which is also the controller's Name, so
        /// lookup by contract and removal by controller reach the same entry. The dictionary itself
        /// is the lock object for adding, removing and iterating.
        /// </summary>
        private readonly Dictionary<string, ExtensionController> m_controllerByName;
        private readonly ILogger m_logger;
        private readonly SessionRegistrar m_sessionRegistrar;
        private bool m_isDisposed;
        /// <summary>
        /// Set only by RemoveUnloadedController when the last controller leaves; Dispose does not
        /// set it.
        /// </summary>
        public bool IsUnused { get; private set; }
        /// <summary>
        /// Session Token for trust level
        /// </summary>
        public MediaToken SessionToken { get; private set; }
        public bool IsRemote { get; internal set; }

        #region Events
        public event EventHandler<CustomMessageEventArgs> CustomMessageReceived;
        public event EventHandler Ended;
        public event EventHandler<ExtensionLostEventArgs> ExtensionLost;
        public event EventHandler<UnhandledExceptionEventArgs> UnhandledException;
        #endregion

        internal ExtensionSession(SessionRegistrar registrar, MediaToken token)
        {
            m_logger = GlobalLogManager.CreateInstanceLogger(this);

            m_sessionRegistrar = registrar;
            SessionToken = token;
            m_controllerByName = new Dictionary<string, ExtensionController>();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // Finalize is not implemented (we don't have unmanaged resource to free).
        }

        private void Dispose(bool disposing)
        {
            if (m_isDisposed)
                return; // Already disposed!

            m_isDisposed = true;

            if (disposing)
            {
                // Dispose of managed resources.
                lock (m_controllerByName)
                {
                    // Controllers are disposed here without detaching the session's handlers and
                    // without raising Ended, unlike RemoveUnloadedController.
                    foreach (ExtensionController controller in m_controllerByName.Values)
                    {
                        controller.Dispose();
                    }
                    m_controllerByName.Clear();
                }

                m_logger.Dispose();
            }
        }

        #endregion

        #region Private
        private void OnExtensionLost(object sender, ExtensionLostEventArgs e)
        {
            // Once the session has ended, lost-extension reports are dropped instead of forwarded.
            if (IsUnused)
                return;

            // Removal resolves the contract from the interface type and disposes that controller,
            // so if it was the last one, Ended fires before ExtensionLost is raised.
            Remove(e.Contract.InterfaceType);

            if (ExtensionLost != null)
            {
                ExtensionLost(this, e);
            }
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // With no subscriber the exception is rethrown on whichever thread the controller
            // raised the event, so it is not silently lost.
            if (UnhandledException == null)
            {
                throw (Exception)e.ExceptionObject;
            }
            UnhandledException(this, e);
        }
        #endregion

        #region IExtensionSession Members

        /// <exception cref="ObjectDisposedException">ExtensionSession</exception>
        public IMediaExtension Get(Type extensionType, string friendlyName)
        {
            if (IsUnused)
            {
                throw new ObjectDisposedException("ExtensionSession");
            }

            // A null result is how ExternalMediaFactory.GetExtension detects that no extension of
            // this type is available, which it turns into an EngineInitializationException.
            if (!m_sessionRegistrar.Exists(extensionType))
            {
                // Happens when not all assemblies possess this type or you are a scripted extension.
                return null;
            }

            var contract = m_sessionRegistrar.GetDeclaredContract(extensionType);
            ExtensionController controller;
            lock (m_controllerByName)
            {
                // Only the lookup and creation run under the lock; the controller's own Get, which
                // instantiates the extension, runs after the lock is released, and each call asks
                // the controller for an instance.
                if (!m_controllerByName.TryGetValue(contract.ExtensionName, out controller))
                {
                    controller = ExtensionController.Create(this, SessionToken, contract);

                    controller.ExtensionLost += OnExtensionLost;
                    controller.UnhandledException += OnUnhandledException;

                    m_controllerByName.Add(contract.ExtensionName, controller);
                }
            }

            return controller.Get(extensionType, contract, friendlyName);
        }

        public IEnumerable<ContractDeclaration> GetSessionContracts()
        {
            return m_sessionRegistrar.GetDeclaredContracts();
        }

        public void PropagateCustomMessage(ExtensionController source, CustomMessage message)
        {
            lock (m_controllerByName)
            {
                // The source controller is skipped so it does not receive its own message, and a
                // failing receiver is only logged so the remaining controllers still get the
                // message.
                foreach (ExtensionController controller in m_controllerByName.Values)
                {
                    if (controller == source)
                        continue;
                    try
                    {
                        controller.ReceiveCustomMessage(message);
                    }
                    catch (Exception e)
                    {
                        m_logger.TraceWarning(e, "Could not send custom message to an extension");
                    }
                }
            }

            EventHandler<CustomMessageEventArgs> handler = CustomMessageReceived;
            if (handler != null)
            {
                handler(this, new CustomMessageEventArgs(message));
            }
        }

        public bool Remove(Type interfaceType)
        {
            // Returns true only when a controller exists for the interface's extension name;
            // Remove(IMediaExtension) relies on this to stop searching.
            ContractDeclaration contract = m_sessionRegistrar.GetDeclaredContract(interfaceType);
            ExtensionController controller;
            if (m_controllerByName.TryGetValue(contract.ExtensionName, out controller))
            {
                RemoveUnloadedController(controller);
                return true;
            }

            return false;
        }

        public void Remove(ExtensionController controller)
        {
            RemoveUnloadedController(controller);
        }

        public void Remove(IMediaExtension extension)
        {
            // Scans the extension's runtime interfaces for those that inherit IMediaExtension,
            // then removes the controller of the first one that has a registered controller.
            // IMediaExtension itself is skipped, because its own interface list does not include
            // itself.
            foreach (Type @interface in extension.GetType().GetInterfaces())
            {
                Type[] superInterfaces = @interface.GetInterfaces();
                Type mediaExtensionType = typeof(IMediaExtension);
                if (superInterfaces.Any(i => i == mediaExtensionType))
                {
                    // We found a root interface (interface implementing IMediaExtension)
                    if (Remove(@interface))
                        // It could be removed
                        return;
                }
            }
        }

        /// <exception cref="ObjectDisposedException">ExtensionSession</exception>
        public void Set(ContractDeclaration declaration, IMediaExtension extension)
        {
            if (IsUnused)
            {
                throw new ObjectDisposedException("ExtensionSession");
            }
            ExtensionController controller;
            // An existing controller for the same extension name is replaced, not reused. Its
            // handlers are detached before disposal so its teardown cannot call back into this
            // session.
            if (m_controllerByName.TryGetValue(declaration.ExtensionName, out controller))
            {
                controller.ExtensionLost -= OnExtensionLost;
                controller.UnhandledException -= OnUnhandledException;
                controller.Dispose();
                lock (m_controllerByName)
                {
                    m_controllerByName.Remove(declaration.ExtensionName);
                }
            }

            controller = ExtensionController.Create(this, SessionToken, declaration);
            controller.ExtensionLost += OnExtensionLost;
            controller.UnhandledException += OnUnhandledException;

            lock (m_controllerByName)
            {
                m_controllerByName.Add(declaration.ExtensionName, controller);
            }

            // The new controller is registered and holds the extension before InitializeExtension
            // runs, so the extension can already use its hosting context during initialization,
            // for example to load other extensions or propagate messages.
            controller.Set(extension);
            extension.HostingContext = controller;
            extension.InitializeExtension();
        }
        #endregion

        #region Removal
        private void RemoveUnloadedController(ExtensionController controller)
        {
            if (controller == null)
                return;

            controller.ExtensionLost -= OnExtensionLost;
            controller.UnhandledException -= OnUnhandledException;
            controller.Dispose();

            bool fireEnded = false;
            lock (m_controllerByName)
            {
                // With controllers A and B, removing A leaves one entry and nothing fires.
                // Removing B empties the dictionary, sets IsUnused and fires Ended. A second
                // removal of B finds no entry, so Ended fires only once.
                if (m_controllerByName.Remove(controller.Name) && !IsUnused && m_controllerByName.Count == 0)
                {
                    fireEnded = true;
                    IsUnused = true;
                }
            }

            // Ended is raised outside the lock, so its handlers can call back into the session
            // without holding it.
            if (fireEnded)
            {
                EventHandler handler = Ended;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }
        #endregion
    }
}
