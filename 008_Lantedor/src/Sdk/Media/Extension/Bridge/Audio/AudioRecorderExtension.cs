/*
 * Adapts a bridge-side audio recorder extension so that callers written against the public audio
 * recorder interface can drive it. The constructor captures the inner instance, and every member
 * except the HostingContext getter goes through it. Simple values such as the name, the remote
 * flag and the start and stop calls pass straight through. The hosting context and custom messages
 * are first wrapped or converted into their bridge types. Dispose runs the overridable
 * Dispose(bool) hook and then disposes the inner instance.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Audio
{
    /// <summary>
    /// Exposes a bridge-side IAudioRecorderExtension through the public audio recorder interface.
    /// Every member forwards to the wrapped instance. Only Lantedor.Sdk.SdkException is caught, and
    /// it is rethrown as Lantedor.Sdk.Bridge.SdkException; other exceptions pass through unchanged.
    /// </summary>
    [Lantedor.Sdk.BridgeGenerator.Attributes.InterfaceWrapperAttribute(typeof(IAudioRecorderExtension))]
    internal class AudioRecorderExtension : Lantedor.Sdk.Media.Extension.Audio.IAudioRecorderExtension, Lantedor.Sdk.Media.Extension.IMediaExtension, System.IDisposable, Lantedor.Sdk.Media.Extension.Bridge.IToInternalable<Lantedor.Sdk.Media.Extension.Audio.IAudioRecorderExtension>
    {

        /// <summary>
        /// Holds the context exactly as the caller supplied it, not the bridge wrapper built from
        /// it. It stays null until HostingContext is first assigned.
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
                // The inner extension receives a new bridge HostingContext built around the value,
                // and only then is the caller's object stored. If the inner setter throws, the old
                // value stays in place, and that exception is not translated like the other
                // members' exceptions.
                this.IAudioRecorderExtensionInstance.HostingContext = new Lantedor.Sdk.Media.Extension.Bridge.Contract.HostingContext(value);
                this.IHostingContextInstance = value;
            }
        }

        /// <summary>
        /// The one inner object that all forwarding members use. Only the constructor sets it here,
        /// and the protected setter lets a subclass replace it.
        /// </summary>
        protected internal IAudioRecorderExtension IAudioRecorderExtensionInstance { get; protected set; }

        public virtual string FriendlyName
        {
            get
            {
                try
                {
                    return this.IAudioRecorderExtensionInstance.FriendlyName;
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
                    this.IAudioRecorderExtensionInstance.FriendlyName = value;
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
                    return this.IAudioRecorderExtensionInstance.IsHostedRemotely;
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
                    this.IAudioRecorderExtensionInstance.IsHostedRemotely = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// No null check is made. With a null instance, the first forwarded call fails with a
        /// NullReferenceException, which is not an SdkException and so reaches the caller
        /// untranslated.
        /// </summary>
        public AudioRecorderExtension(IAudioRecorderExtension instance)
        {
            this.IAudioRecorderExtensionInstance = instance;
        }

        public void StartRecordingAudio()
        {
            try
            {
                this.IAudioRecorderExtensionInstance.StartRecordingAudio();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        public void StopRecordingAudio()
        {
            try
            {
                this.IAudioRecorderExtensionInstance.StopRecordingAudio();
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
                this.IAudioRecorderExtensionInstance.InitializeExtension();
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
                this.IAudioRecorderExtensionInstance.ResetState();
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
                // The public CustomMessage is converted with ToBridge inside the try block, so an
                // SdkException raised during conversion is translated as well.
                this.IAudioRecorderExtensionInstance.ReceiveCustomMessage(message.ToBridge());
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// The wrapper already implements the public interface, so the internal view is the object
        /// itself and no further adapter is created.
        /// </summary>
        public Lantedor.Sdk.Media.Extension.Audio.IAudioRecorderExtension ToInternal()
        {
            return this;
        }

        /// <summary>
        /// The finalizer reaches only the overridable hook with disposing false. It never disposes
        /// the inner instance, because that object may already have been finalized.
        /// </summary>
        ~AudioRecorderExtension ()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Runs after the hook, so a subclass overriding Dispose(bool) still sees a live inner
            // instance while it cleans up.
            this.IAudioRecorderExtensionInstance.Dispose();
        }

        /// <summary>
        /// Left empty so that subclasses can release their own resources. The disposing flag tells
        /// them whether the call came from Dispose (true) or from the finalizer (false).
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

        }
    }
}
