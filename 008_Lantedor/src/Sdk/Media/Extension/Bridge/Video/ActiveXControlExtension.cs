/*
 * Adapts a bridge-side live-video control extension to the public control interface. Most calls
 * pass straight through to the inner instance. The engine and custom messages are converted with
 * ToBridge, and the capabilities value read back is converted with ToInternal. The WPF Canvas and
 * the URL go across unconverted. Dispose runs the overridable hook and then disposes the inner
 * instance, and the hosting context is stored in the caller's form while the inner instance
 * receives a bridge wrapper.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
    /// <summary>
    /// Exposes a bridge-side IActiveXControlExtension through the public live-video control
    /// interface. Only Lantedor.Sdk.SdkException is caught, and it is rethrown as
    /// Lantedor.Sdk.Bridge.SdkException; other exceptions pass through unchanged.
    /// </summary>
    [Lantedor.Sdk.BridgeGenerator.Attributes.InterfaceWrapperAttribute(typeof(IActiveXControlExtension))]
    internal class ActiveXControlExtension : Lantedor.Sdk.Media.Extension.Video.IActiveXControlExtension, Lantedor.Sdk.Media.Extension.IMediaExtension, System.IDisposable, Lantedor.Sdk.Media.Extension.Bridge.IToInternalable<Lantedor.Sdk.Media.Extension.Video.IActiveXControlExtension>
    {

        /// <summary>
        /// The inner control extension to which every forwarding member delegates. It is set by the
        /// constructor or by a subclass.
        /// </summary>
        protected internal IActiveXControlExtension IActiveXControlExtensionInstance { get; protected set; }

        /// <summary>
        /// Read-only, with no cached value. Each get queries the inner instance again and converts
        /// its bridge capabilities with ToInternal inside the try block.
        /// </summary>
        public virtual Lantedor.Sdk.Media.Extension.Video.ActiveXCapabilities Capabilities
        {
            get
            {
                try
                {
                    return this.IActiveXControlExtensionInstance.Capabilities.ToInternal();
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        public virtual string FriendlyName
        {
            get
            {
                try
                {
                    return this.IActiveXControlExtensionInstance.FriendlyName;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    this.IActiveXControlExtensionInstance.FriendlyName = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        public virtual bool IsHostedRemotely
        {
            get
            {
                try
                {
                    return this.IActiveXControlExtensionInstance.IsHostedRemotely;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    this.IActiveXControlExtensionInstance.IsHostedRemotely = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        public ActiveXControlExtension(IActiveXControlExtension instance)
        {
            // No null check is made here. A null instance surfaces as a NullReferenceException on
            // first use, and that exception is not translated.
            this.IActiveXControlExtensionInstance = instance;
        }

        /// <summary>
        /// The inner instance's result is returned to the caller. The engine is converted with
        /// ToBridge, while the live URL and the WPF Canvas that hosts the video are passed as they
        /// are.
        /// </summary>
        public bool Initialize(string liveUrl, Lantedor.Sdk.IEngine engine, System.Windows.Controls.Canvas videoContainer)
        {
            try
            {
                bool returnValue = this.IActiveXControlExtensionInstance.Initialize(liveUrl, engine.ToBridge(), videoContainer);
                return object.Equals(returnValue, false) ? false : returnValue;
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        public void Clean()
        {
            try
            {
                // Forwards cleanup of the control to the inner instance. It is separate from
                // Dispose, which also disposes that instance.
                this.IActiveXControlExtensionInstance.Clean();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        public void InitializeExtension()
        {
            try
            {
                this.IActiveXControlExtensionInstance.InitializeExtension();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        public void ResetState()
        {
            try
            {
                this.IActiveXControlExtensionInstance.ResetState();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        public void ReceiveCustomMessage(Lantedor.Sdk.Media.Extension.Contract.CustomMessage message)
        {
            try
            {
                // The message is converted inside the try block, so an SdkException raised during
                // conversion is rethrown as the bridge exception.
                this.IActiveXControlExtensionInstance.ReceiveCustomMessage(message.ToBridge());
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        public Lantedor.Sdk.Media.Extension.Video.IActiveXControlExtension ToInternal()
        {
            // The wrapper is itself the public-interface view, so no new adapter is built.
            return this;
        }

        ~ActiveXControlExtension ()
        {
            // The finalizer calls only the hook with disposing false and leaves the inner instance
            // to its own finalization.
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            // The inner instance is disposed after the hook, so overrides of Dispose(bool) can
            // still use it.
            this.IActiveXControlExtensionInstance.Dispose();
        }

        /// <summary>
        /// Subclasses override this to release their own resources. It does nothing here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

        }

        /// <summary>
        /// Holds the context as the caller assigned it, so the getter never exposes the bridge
        /// wrapper. It stays null until the setter first runs.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Extension.Contract.IHostingContext IHostingContextInstance { get; protected set; }

        public virtual Lantedor.Sdk.Media.Extension.Contract.IHostingContext HostingContext
        {
            get
            {
                return this.IHostingContextInstance;
            }
            set
            {
                // The inner instance is updated first. If its setter throws, the stored context
                // keeps its old value, and the exception is not translated.
                this.IActiveXControlExtensionInstance.HostingContext = new Lantedor.Sdk.Media.Extension.Bridge.Contract.HostingContext(value);
                this.IHostingContextInstance = value;
            }
        }
    }
}
