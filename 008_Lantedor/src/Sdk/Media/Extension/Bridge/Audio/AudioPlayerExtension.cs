/*
 * Lets a bridge-side audio player extension be used through the main SDK audio player interface by
 * wrapping it and forwarding every call to the instance held in IAudioPlayerExtensionInstance.
 * Shared media-extension members go through a cast to the bridge IMediaExtension interface. Any
 * Lantedor.Sdk.SdkException thrown by the wrapped object is rethrown as
 * Lantedor.Sdk.Bridge.SdkException. The Start and Stop events subscribe to the wrapped instance
 * lazily and relay through OnStart and OnStop. The hosting context is passed down in wrapped form
 * and also kept locally for the getter.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Audio
{
    using System;
    using SdkException = Lantedor.Sdk.SdkException;

    [Lantedor.Sdk.BridgeGenerator.Attributes.InterfaceWrapperAttribute(typeof(IAudioPlayerExtension))]
    internal class AudioPlayerExtension : Lantedor.Sdk.Media.Extension.Audio.IAudioPlayerExtension, Lantedor.Sdk.Media.Extension.IMediaExtension, System.IDisposable, Lantedor.Sdk.Media.Extension.Bridge.IToInternalable<Lantedor.Sdk.Media.Extension.Audio.IAudioPlayerExtension>
    {
        /// <summary>
        /// Gets the main interface instance
        /// </summary>
        protected internal IAudioPlayerExtension IAudioPlayerExtensionInstance { get; protected set; }

        /// <summary>
        /// Occurs when [start].
        /// </summary>
        private event System.EventHandler StartInternal;

        /// <summary>
        /// Occurs when [start].
        /// </summary>
        public event System.EventHandler Start
        {
            add
            {
                // The relay is attached to the wrapped instance only when the first handler
                // arrives, so adding several handlers subscribes OnStart once rather than once per
                // handler.
                if (StartInternal == null)
                {
                    IAudioPlayerExtensionInstance.Start += OnStart;
                }
                StartInternal += value;
            }
            remove
            {
                // Removal comes before the null check so that removing the last handler leaves
                // StartInternal null, which triggers the unsubscribe below.
                StartInternal -= value;
                // The relay is detached once no local handlers remain. Removing a handler that was
                // never added while none are attached still runs this unsubscribe.
                if (StartInternal == null)
                {
                    IAudioPlayerExtensionInstance.Start -= OnStart;
                }
            }
        }

        /// <summary>
        /// Occurs when [stop].
        /// </summary>
        private event System.EventHandler StopInternal;

        /// <summary>
        /// Occurs when [stop].
        /// </summary>
        public event System.EventHandler Stop
        {
            add
            {
                if (StopInternal == null)
                {
                    // Works the same way as Start: the wrapped Stop event gets OnStop only on the
                    // transition from no handlers to one.
                    IAudioPlayerExtensionInstance.Stop += OnStop;
                }
                StopInternal += value;
            }
            remove
            {
                StopInternal -= value;
                if (StopInternal == null)
                {
                    IAudioPlayerExtensionInstance.Stop -= OnStop;
                }
            }
        }

        /// <summary>
        /// Raises the local Start handlers with the sender and arguments received from the wrapped
        /// instance, passed through unchanged.
        /// </summary>
        private void OnStart(object sender, System.EventArgs e)
        {
            // Copying the delegate to a local before the null check means a handler removed
            // between the check and the call cannot cause a null invocation.
            System.EventHandler handler = StartInternal;
            if (handler != null)
                handler(sender, e);
        }
    
        private void OnStop(object sender, System.EventArgs e)
        {
            System.EventHandler handler = StopInternal;
            if (handler != null)
                handler(sender, e);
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
                    // The cast reaches the shared media-extension members on the bridge interface,
                    // which IAudioPlayerExtension is expected to implement; if it does not, this
                    // throws InvalidCastException, which is not translated.
                    return ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IAudioPlayerExtensionInstance).FriendlyName;
                }
                catch (SdkException ex)
                {
                    // Only the aliased Lantedor.Sdk.SdkException is translated. Any other
                    // exception type propagates unchanged from every member of this class.
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IAudioPlayerExtensionInstance).FriendlyName = value;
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
                    return ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IAudioPlayerExtensionInstance).IsHostedRemotely;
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
                    ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IAudioPlayerExtensionInstance).IsHostedRemotely = value;
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// The instance is stored without a null check; a null argument only fails later, when a
        /// member first dereferences it.
        /// </summary>
        public AudioPlayerExtension(IAudioPlayerExtension instance)
        {
            IAudioPlayerExtensionInstance = instance;
        }

        /// <summary>
        /// Starts the playing audio.
        /// </summary>
        public void StartPlayingAudio()
        {
            try
            {
                IAudioPlayerExtensionInstance.StartPlayingAudio();
            }
            catch (SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Stops the playing audio.
        /// </summary>
        public void StopPlayingAudio()
        {
            try
            {
                IAudioPlayerExtensionInstance.StopPlayingAudio();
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
                ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IAudioPlayerExtensionInstance).InitializeExtension();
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
                ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IAudioPlayerExtensionInstance).ResetState();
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
            try
            {
                ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IAudioPlayerExtensionInstance).ReceiveCustomMessage(message.ToBridge());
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
        public Lantedor.Sdk.Media.Extension.Audio.IAudioPlayerExtension ToInternal()
        {
            // Returns this because the wrapper already implements the main interface. The reverse
            // ToBridge extension casts back to this class and reads IAudioPlayerExtensionInstance.
            return this;
        }

        ~AudioPlayerExtension()
        {
            // The finalizer only calls Dispose(false); it neither detaches the event relays nor
            // disposes the wrapped instance.
            Dispose(false);
        }
    
        public void Dispose()
        {
            // Both relays are detached before the wrapped instance is disposed, so it holds no
            // further references to this wrapper's handlers. This runs whether or not the relays
            // were ever attached.
            IAudioPlayerExtensionInstance.Start -= OnStart;
            IAudioPlayerExtensionInstance.Stop -= OnStop;
            Dispose(true);
            // Disposal is forwarded last, after the overridable Dispose(true) hook has run against
            // a still-live wrapped instance.
            IAudioPlayerExtensionInstance.Dispose();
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
                // Returns the locally cached context rather than reading from the wrapped
                // instance, so it stays null until the setter has been called.
                return IHostingContextInstance;
            }
            set
            {
                ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension) IAudioPlayerExtensionInstance).HostingContext = new Lantedor.Sdk.Media.Extension.Bridge.Contract.HostingContext(value);
                // The cache is updated only after the wrapped assignment succeeds. If that
                // assignment throws, the getter keeps returning the previous value.
                IHostingContextInstance = value;
            }
        }
    }
}
