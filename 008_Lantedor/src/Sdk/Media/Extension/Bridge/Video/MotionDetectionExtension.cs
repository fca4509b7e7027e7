namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
    using System;
    using SdkException = Lantedor.Sdk.SdkException;

    /// <summary>
    /// Adapter that presents a bridged motion detection plug-in through the main-API interfaces.
    /// Calls, properties and the MotionDetected event are forwarded, and event arguments and
    /// configuration are converted between bridge and main-API forms. SdkExceptions are rethrown
    /// wrapped in bridge SdkExceptions.
    /// </summary>
    [Lantedor.Sdk.BridgeGenerator.Attributes.InterfaceWrapperAttribute(typeof(IMotionDetectionExtension))]
    internal class MotionDetectionExtension : Lantedor.Sdk.Media.Extension.Video.IMotionDetectionExtension, Lantedor.Sdk.Media.Extension.IMediaExtension, System.IDisposable, Lantedor.Sdk.Media.Extension.Bridge.IToInternalable<Lantedor.Sdk.Media.Extension.Video.IMotionDetectionExtension>
    {
        /// <summary>
        /// Gets the main interface instance
        /// </summary>
        protected internal IMotionDetectionExtension IMotionDetectionExtensionInstance { get; protected set; }

        /// <summary>
        /// Occurs when [motion detected].
        /// </summary>
        private event System.EventHandler<Lantedor.Sdk.Media.Video.MotionMapEventArgs> MotionDetectedInternal;

        /// <summary>
        /// Occurs when [motion detected].
        /// </summary>
        public event System.EventHandler<Lantedor.Sdk.Media.Video.MotionMapEventArgs> MotionDetected
        {
            add
            {
                // The plug-in is subscribed to only once, when the first handler is added here.
                if (MotionDetectedInternal == null)
                {
                    IMotionDetectionExtensionInstance.MotionDetected += OnMotionDetected;
                }
                MotionDetectedInternal += value;
            }
            remove
            {
                MotionDetectedInternal -= value;
                // After the last handler is removed, the adapter detaches from the plug-in.
                if (MotionDetectedInternal == null)
                {
                    IMotionDetectionExtensionInstance.MotionDetected -= OnMotionDetected;
                }
            }
        }

        private void OnMotionDetected(object sender, Lantedor.Sdk.Media.Bridge.Video.MotionMapEventArgs e)
        {
            // The local copy guards against a concurrent removal between the check and the call.
            // The bridge event args are converted to the main-API form only when a handler is
            // attached, once per raised event.
            System.EventHandler<Lantedor.Sdk.Media.Video.MotionMapEventArgs> handler = MotionDetectedInternal;
            if (handler != null)
                handler(sender, e.ToInternal());
        }

        /// <summary>
        /// Gets a value indicating whether motion detection is enabled or not.
        /// </summary>
        /// <value><c>true</c> if the motion detection is enabled; otherwise, <c>false</c>.</value>
        public virtual bool IsMotionDetectionEnabled
        {
            get
            {
                try
                {
                    return IMotionDetectionExtensionInstance.IsMotionDetectionEnabled;
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the configuration associated with this motion detection extension.
        /// </summary>
        /// <value>The configuration.</value>
        public virtual Lantedor.Sdk.Media.Video.MotionDetectionConfiguration Configuration
        {
            get
            {
                // A null configuration from the plug-in is returned as null instead of being
                // converted. The property is read twice, once for this check and once for the
                // conversion.
                if (IMotionDetectionExtensionInstance.Configuration == null)
                {
                    return null;
                }
                try
                {
                    return IMotionDetectionExtensionInstance.Configuration.ToInternal();
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                // A null value is passed to the plug-in as null, skipping conversion and the try.
                if (value == null)
                {
                    IMotionDetectionExtensionInstance.Configuration = null;
                    return;
                }
                try
                {
                    // Converted to the bridge form inside the try, so an SdkException from the
                    // conversion is also wrapped.
                    IMotionDetectionExtensionInstance.Configuration = value.ToBridge();
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the friendly name.
        /// </summary>
        /// <value>The friendly name.</value>
        public virtual string FriendlyName
        {
            get
            {
                try
                {
                    // Media extension members go through the bridge IMediaExtension cast.
                    return ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IMotionDetectionExtensionInstance).FriendlyName;
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IMotionDetectionExtensionInstance).FriendlyName = value;
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Lantedor.Sdk.Media.Extension.IMediaExtension"/> is hosted remotely.
        /// </summary>
        /// <value><c>true</c> if hosted remotely; otherwise, <c>false</c>.</value>
        public virtual bool IsHostedRemotely
        {
            get
            {
                try
                {
                    return ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IMotionDetectionExtensionInstance).IsHostedRemotely;
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IMotionDetectionExtensionInstance).IsHostedRemotely = value;
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// No null check; a null instance surfaces only on first use.
        /// </summary>
        public MotionDetectionExtension(IMotionDetectionExtension instance)
        {
            IMotionDetectionExtensionInstance = instance;
        }

        /// <summary>
        /// Turns on the motion detection.
        /// </summary>
        public void TurnOn()
        {
            try
            {
                IMotionDetectionExtensionInstance.TurnOn();
            }
            catch (SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Turns off the motion detection.
        /// </summary>
        public void TurnOff()
        {
            try
            {
                IMotionDetectionExtensionInstance.TurnOff();
            }
            catch (SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Initializes the extension. Called after the extension has been instantiated.
        /// </summary>
        public void InitializeExtension()
        {
            try
            {
                ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IMotionDetectionExtensionInstance).InitializeExtension();
            }
            catch (SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Resets the state of the extension.
        /// </summary>
        public void ResetState()
        {
            try
            {
                ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IMotionDetectionExtensionInstance).ResetState();
            }
            catch (SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Receives the custom message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void ReceiveCustomMessage(Lantedor.Sdk.Media.Extension.Contract.CustomMessage message)
        {
            // Conversion of the message happens inside the try, so its SdkException is wrapped
            // too.
            try
            {
                ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IMotionDetectionExtensionInstance).ReceiveCustomMessage(message.ToBridge());
            }
            catch (SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Converts the Bridge object to an object in the main API
        /// </summary>
        /// <returns>The main API object</returns>
        public Lantedor.Sdk.Media.Extension.Video.IMotionDetectionExtension ToInternal()
        {
            // The adapter is itself the main-API object.
            return this;
        }

        ~MotionDetectionExtension()
        {
            // The finalizer only calls the Dispose(false) hook; the bridged plug-in is left alone.
            Dispose(false);
        }
    
        public void Dispose()
        {
            // Detached unconditionally before disposal, so the plug-in drops its reference to
            // OnMotionDetected. Handlers attached to this adapter stay in MotionDetectedInternal.
            IMotionDetectionExtensionInstance.MotionDetected -= OnMotionDetected;
            Dispose(true);
            // The adapter owns the plug-in and disposes it after the subclass hook.
            IMotionDetectionExtensionInstance.Dispose();
        }
    
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Gets the main interface instance
        /// </summary>
        protected internal Lantedor.Sdk.Media.Extension.Contract.IHostingContext IHostingContextInstance { get; protected set; }

        /// <summary>
        /// Gets or sets the hosting context.
        /// </summary>
        /// <value>The hosting context.</value>
        public virtual Lantedor.Sdk.Media.Extension.Contract.IHostingContext HostingContext
        {
            get
            {
                // Returns the value cached by the setter, or null before any assignment; the
                // plug-in is not queried.
                return IHostingContextInstance;
            }
            set
            {
                ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension) IMotionDetectionExtensionInstance).HostingContext = new Lantedor.Sdk.Media.Extension.Bridge.Contract.HostingContext(value);
                // Set only after the plug-in accepts the wrapped context. If the plug-in throws,
                // the exception propagates unwrapped and the old value remains.
                IHostingContextInstance = value;
            }
        }
    }
}
