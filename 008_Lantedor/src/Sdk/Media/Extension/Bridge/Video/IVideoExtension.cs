namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
    using System;

    using Lantedor.Sdk.BridgeGenerator.Attributes;
    using Lantedor.Sdk.Media.Bridge;
    using Lantedor.Sdk.Media.Bridge.Contract;
    using Lantedor.Sdk.Media.Bridge.Video;
    using Lantedor.Sdk.Media.Extension.Bridge.Contract;
    using Lantedor.Sdk.Bridge;

    /// <summary>
    /// Wraps a bridge-side IVideoExtension so it can be used as the internal IVideoExtension. Every
    /// forwarded member converts arguments and results between the two sides. A
    /// Lantedor.Sdk.SdkException from the wrapped instance is rethrown as a
    /// Lantedor.Sdk.Bridge.SdkException that wraps it; other exception types pass through unchanged.
    /// </summary>
    [InterfaceWrapper(typeof(IVideoExtension))]
    internal class VideoExtension: Lantedor.Sdk.Media.Extension.Video.IVideoExtension, IToInternalable<Lantedor.Sdk.Media.Extension.Video.IVideoExtension>
    {
        private event EventHandler<Lantedor.Sdk.Media.Video.ErrorEventArgs> ErrorOccuredInternal;
        /// <summary>Raised when the extension encountered an unrecoverable error.</summary>
        public event EventHandler<Lantedor.Sdk.Media.Video.ErrorEventArgs> ErrorOccured
        {
            add
            {
                // The wrapper subscribes to the bridge event only when the first local handler is
                // added. The bridge therefore holds one reference to OnErrorOccured however many
                // handlers are attached here.
                if (ErrorOccuredInternal == null)
                {
                    IVideoExtensionInstance.ErrorOccured += OnErrorOccured;
                }

                ErrorOccuredInternal += value;
            }

            remove
            {
                ErrorOccuredInternal -= value;

                // The bridge subscription is dropped once the last local handler is gone. Removing
                // a handler that was never added leaves the list null and simply unsubscribes
                // again.
                if (ErrorOccuredInternal == null)
                {
                    IVideoExtensionInstance.ErrorOccured -= OnErrorOccured;
                }
            }
        }

        private event EventHandler ReinitializeInternal;
        /// <summary>Reinitialize the Video Extension.</summary>
        public event EventHandler Reinitialize
        {
            add
            {
                if (ReinitializeInternal == null)
                {
                    IVideoExtensionInstance.Reinitialize += OnReinitialize;
                }

                ReinitializeInternal += value;
            }

            remove
            {
                ReinitializeInternal -= value;

                if (ReinitializeInternal == null)
                {
                    IVideoExtensionInstance.Reinitialize -= OnReinitialize;
                }
            }
        }

        private void OnErrorOccured(object sender, global::Lantedor.Sdk.Media.Bridge.Video.ErrorEventArgs e)
        {
            // Copying to a local keeps a handler removed between the null check and the call from
            // causing a null invocation.
            EventHandler<Lantedor.Sdk.Media.Video.ErrorEventArgs> handler = ErrorOccuredInternal;
            if (handler != null)
            {
                // The sender is passed on as the bridge raised it; only the event args are
                // converted to the internal type.
                handler(sender, e.ToInternal());
            }
        }

        private void OnReinitialize(object sender, EventArgs e)
        {
            EventHandler handler = ReinitializeInternal;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Gets or sets the friendly name of this hosted module.
        /// </summary>
        public virtual string FriendlyName
        {
            get
            {
                try
                {
                    return IVideoExtensionInstance.FriendlyName;
                }
                catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
            }

            set
            {
                try
                {
                    IVideoExtensionInstance.FriendlyName = value;
                }
                catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this hosted module is hosted in a remote process or is in the same process as the
        /// application.
        /// </summary>
        public virtual bool IsHostedRemotely
        {
            get
            {
                try
                {
                    return IVideoExtensionInstance.IsHostedRemotely;
                }
                catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
            }

            set
            {
                try
                {
                    IVideoExtensionInstance.IsHostedRemotely = value;
                }
                catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
            }
        }

        /// <summary>Initializes a new instance of the <see cref="VideoExtension"/> class.</summary>
        /// <param name="instance">The instance.</param>
        public VideoExtension(IVideoExtension instance)
        {
            IVideoExtensionInstance = instance;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="initializationParameters">The initialization parameters.</param>
        /// <returns>
        /// Whether the initialization was successful or not.
        /// </returns>
        public bool Initialize(Lantedor.Sdk.Media.Video.InitializationParameters initializationParameters)
        {
            try
            {
                // Both branches below return the value the wrapped instance reported.
                bool result = IVideoExtensionInstance.Initialize(initializationParameters.ToBridge());
                if (Equals(result, false))
                {
                    return false;
                }

                return result;
            }
            catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
        }

        /// <summary>Initializes this instance.
        /// 1- Stops and clears all the workers in the action dispatcher
        /// 2- Executes the registered actions pipeline.</summary>
        public void InitializeExtension()
        {
            try
            {
                IVideoExtensionInstance.InitializeExtension();
            }
            catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
        }

        /// <summary>Resets the state. This is called after a new Sdk connection to clear everything from last session.</summary>
        public void ResetState()
        {
            try
            {
                IVideoExtensionInstance.ResetState();
            }
            catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
        }

        /// <summary>
        /// Sends the message to the extension in a queued (non-blocking) way. Message are processed in the same order
        /// they are received.
        /// </summary>
        /// <param name="message">The message to process.</param>
        public void ReceiveCustomMessage(Lantedor.Sdk.Media.Extension.Contract.CustomMessage message)
        {
            try
            {
                IVideoExtensionInstance.ReceiveCustomMessage(message.ToBridge());
            }
            catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
        }

        /// <summary>
        /// The wrapper already implements the internal interface, so no new object is created.
        /// </summary>
        public Lantedor.Sdk.Media.Extension.Video.IVideoExtension ToInternal()
        {
            return this;
        }

        /// <summary>Finalizer</summary>
        ~VideoExtension()
        {
            // The finalizer reaches only Dispose(false), which never touches the wrapped instance
            // or its events.
            Dispose(false);
        }

        /// <summary>Detaches the event handlers and disposes of the resources referenced by this extension.</summary>
        public void Dispose()
        {
        //Detach event handler
        IVideoExtensionInstance.ErrorOccured -= OnErrorOccured;IVideoExtensionInstance.Reinitialize -= OnReinitialize;
            // This runs after the bridge handlers are detached, so no event is forwarded while
            // disposal proceeds. The wrapped instance is disposed last.
            Dispose(true);
            IVideoExtensionInstance.Dispose();
        }

        /// <summary>Disposes of the resources referenced by this extension.</summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>Gets the native instance.</summary>
        protected internal IVideoExtension IVideoExtensionInstance { get; protected set; }

        /// <summary>
        /// Gets the hosting context instance, from which to call methods for the Host Application.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Extension.Contract.IHostingContext IHostingContextInstance { get; protected set; }        

        /// <summary>
        /// Gets or sets the hosting context, from which to call methods for the Host Application.
        /// </summary>
        public virtual Lantedor.Sdk.Media.Extension.Contract.IHostingContext HostingContext
        {
            get
            {
                return IHostingContextInstance;
            }

            set
            {
                // The value is wrapped in a new bridge HostingContext on every set. The getter
                // returns the original value, not anything read back from the instance. If this
                // assignment throws, IHostingContextInstance keeps its previous value. Exceptions
                // here propagate as thrown.
                IVideoExtensionInstance.HostingContext = new Lantedor.Sdk.Media.Extension.Bridge.Contract.HostingContext(value);
                IHostingContextInstance = value;
            }
        }
    }
}

namespace Lantedor
{
    using System;
    using System.Linq;

    using Bridge = Lantedor.Sdk.Media.Extension.Bridge;

    /// <summary>
    /// Each ToInternal call creates a new wrapper. Two calls on the same bridge instance give two
    /// wrappers, and each one subscribes separately.
    /// </summary>
    internal static class IVideoExtensionExtentions
    {
        /// <summary>Convert a Bridge dependent IVideoExtension to an internal IVideoExtension.</summary>
        internal static Lantedor.Sdk.Media.Extension.Video.IVideoExtension ToInternal(this Bridge.Video.IVideoExtension instance)
        {
            return new Bridge.Video.VideoExtension(instance);
        }
        /// <summary>Convert an internal IVideoExtension to a Bridge dependent IVideoExtension.</summary>
        internal static Bridge.Video.IVideoExtension ToBridge(this Lantedor.Sdk.Media.Extension.Video.IVideoExtension instance)
        {
            // The cast only succeeds for objects created as VideoExtension or a subclass; any
            // other implementation throws InvalidCastException. The result is the wrapped instance
            // itself, so ToInternal().ToBridge() returns the original bridge object.
            return ((Bridge.Video.VideoExtension)instance).IVideoExtensionInstance;
        }
    }
}
