/*
 * Base for engines that drive one extension within a session. It subscribes to the session's Ended
 * and ExtensionLost events and, on either one or on Dispose, releases the extension by calling
 * DetachExtension once and clearing it. Derived engines override the virtual hooks and OnDispose;
 * the event dispatcher is only stored here.
 */
using System;
using System.Windows.Threading;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    internal abstract class ExtensionEngineBase<TExtension> : IExtensionEngine where TExtension : class, IMediaExtension
    {
        private readonly object m_releaseLock = new object();

        protected bool IsDisposed;
        protected ILogger Logger;
        protected Dispatcher EventDispatcher;

        protected TExtension Extension { get; private set; }

        protected ExtensionSession Session { get; private set; }

        protected ExtensionEngineBase(TExtension extension, ExtensionSession session)
        {
            Extension = extension;
            Session = session;

            Session.ExtensionLost += OnExtensionLost;
            Session.Ended += OnSessionEnded;

            Logger = GlobalLogManager.CreateInstanceLogger(this);
        }
     
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (Extension != null)
                    {
                        // Release comes before OnDispose, so a derived DetachExtension still runs
                        // before the subclass's own cleanup.
                        InvokeReleaseExtension();
                    }

                    OnDispose();
                    
                    // Unsubscribing stops the session from calling into this engine after
                    // disposal.
                    Session.Ended -= OnSessionEnded;
                    Session.ExtensionLost -= OnExtensionLost;
                    Logger.Dispose();
                }

                IsDisposed = true;
            }
        }

        protected abstract void OnDispose();

        private void OnExtensionLost(object sender, ExtensionLostEventArgs e)
        {
            // Only a lost contract whose interface type is exactly TExtension releases this
            // engine's extension; all others are ignored.
            if (e.Contract.InterfaceType == typeof (TExtension))
            {
                InvokeReleaseExtension();
            }
        }

        private void OnSessionEnded(object sender, EventArgs e)
        {
            if (Extension != null)
            {
                InvokeReleaseExtension();
            }
        }

        public virtual void InitializeEngine()
        {
        }

        public virtual void AttachExtension()
        {
        }

        public virtual void DetachExtension()
        {
        }

        public virtual void SetEventDispatcher(Dispatcher dispatcher)
        {
            EventDispatcher = dispatcher;
        }

        public virtual void ResetExtensionState()
        {
            // Do not reset state for a destroyed extension
            if (Extension != null)
            {
                // Reset the state of the extension
                Extension.ResetState();
            }
        }

        /// <summary>
        /// Double-checked under m_releaseLock so that when a session event and Dispose race,
        /// DetachExtension runs only once and only while Extension is still set.
        /// </summary>
        private void InvokeReleaseExtension()
        {
            // This method may be invoked on both the sender and receiver side.
            // Although it is unlikely, it is possible that transition will happen while the Extension setter is being called
            if (Extension != null)
            {
                lock (m_releaseLock)
                {
                    if (Extension != null)
                    {
                        DetachExtension();
                        // Extension stays null from here on, because its setter is private and is
                        // used only in the constructor; ResetExtensionState and later releases
                        // then do nothing.
                        Extension = null;
                    }
                }
            }
        }
    }
}
