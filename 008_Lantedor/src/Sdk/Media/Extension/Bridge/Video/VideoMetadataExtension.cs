/*
 * Presents a bridge-side video metadata extension as the SDK's internal IVideoMetadataExtension by
 * holding the bridge object and forwarding each property, method and event to it. Arguments pass
 * through ToBridge converters on the way in, and results and event arguments pass through
 * ToInternal converters on the way out. HostingContext is the one forwarded member without a try
 * block, and it also keeps its own copy of the value set. Each public event keeps a private
 * delegate list and hooks the inner event only while at least one outside handler is attached.
 * Dispose detaches the relay handlers from the inner object and then disposes it.
 */
using Lantedor.Sdk.BridgeGenerator.Attributes;
using System;

namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
    /// <summary>
    /// Bridge for the IVideoMetadataExtension interface.
    /// </summary>
    [InterfaceWrapper(typeof(Lantedor.Sdk.Media.Extension.Bridge.Video.IVideoMetadataExtension))]
    internal class VideoMetadataExtension :
        Lantedor.Sdk.Media.Extension.Video.IVideoMetadataExtension,
        Lantedor.Sdk.Media.Extension.IMediaExtension,
        IDisposable,
        Lantedor.Sdk.Media.Extension.Bridge.IToInternalable<Lantedor.Sdk.Media.Extension.Video.IVideoMetadataExtension>
    {
        #region Constructor

        /// <summary>
        /// Stores the bridge object that all members forward to, with no null check.
        /// IHostingContextInstance stays null until the HostingContext setter runs, so the getter
        /// returns null before then.
        /// </summary>
        public VideoMetadataExtension(Lantedor.Sdk.Media.Extension.Bridge.Video.IVideoMetadataExtension instance)
        {
            this.IVideoMetadataExtensionInstance = instance;
        }

        /// <summary>
        /// On the finalizer path, Dispose(false) reaches only the empty virtual hook. When the
        /// wrapper is collected without Dispose(), the relay handlers stay attached and the inner
        /// object is not disposed.
        /// </summary>
        ~VideoMetadataExtension()
        {
            Dispose(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The wrapped bridge object. IVideoMetadataExtensionExtentions.ToBridge reads it back, so
        /// a wrapper round-trips to the exact instance it was built from.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Extension.Bridge.Video.IVideoMetadataExtension IVideoMetadataExtensionInstance { get; protected set; }

        /// <summary>
        /// Holds the caller's context as given. The HostingContext getter therefore returns the
        /// same object that was set, not the HostingContext wrapper handed to the inner object.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Extension.Contract.IHostingContext IHostingContextInstance { get; protected set; }

        /// <summary>
        /// Converts the inner capabilities with ToInternal on every read. Nothing is cached, so two
        /// reads perform two conversions.
        /// </summary>
        public virtual Lantedor.Sdk.Media.Extension.Video.VideoMetadataCapabilities VideoMetadataCapabilities
        {
            get
            {
                try
                {
                    return Lantedor.VideoMetadataCapabilitiesExtentions.ToInternal(IVideoMetadataExtensionInstance.VideoMetadataCapabilities);
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    // Only Lantedor.Sdk.SdkException is rewrapped, built from the original. Any
                    // other exception reaches the caller unchanged. Every try block in this class
                    // follows the same rule.
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// The string passes through unchanged in both directions; only the exception type is
        /// translated.
        /// </summary>
        public virtual string FriendlyName
        {
            get
            {
                try
                {
                    return IVideoMetadataExtensionInstance.FriendlyName;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    IVideoMetadataExtensionInstance.FriendlyName = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// A plain pass-through like FriendlyName. The flag is stored only on the inner object, so
        /// the wrapper never holds a separate copy.
        /// </summary>
        public virtual bool IsHostedRemotely
        {
            get
            {
                try
                {
                    return IVideoMetadataExtensionInstance.IsHostedRemotely;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    IVideoMetadataExtensionInstance.IsHostedRemotely = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        public virtual Lantedor.Sdk.Media.Extension.Contract.IHostingContext HostingContext
        {
            get
            {
                return IHostingContextInstance;
            }
            // The inner object is updated first, so if its setter throws, IHostingContextInstance
            // keeps its previous value. With no try block, an SdkException from the inner object
            // reaches the caller untranslated. A new HostingContext wrapper is built on every set,
            // even when the same value is set again.
            set
            {
                IVideoMetadataExtensionInstance.HostingContext = new Lantedor.Sdk.Media.Extension.Bridge.Contract.HostingContext(value);
                IHostingContextInstance = value;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Private list of outside subscribers. Whether it is null decides whether the relay
        /// handler is attached to the inner event.
        /// </summary>
        private event EventHandler<Lantedor.Sdk.Media.Video.AverageKeyFramesIntervalRefreshedEventArgs> AverageKeyFrameIntervalRefreshedInternal;

        /// <summary>
        /// Attaches the relay handler to the inner event when the first outside handler arrives and
        /// detaches it when the last one leaves, so these accessors give the inner object at most
        /// one relay reference for this event. Example: adding A and then B attaches once; removing
        /// A keeps the relay; removing B empties the list and detaches it.
        /// </summary>
        public event EventHandler<Lantedor.Sdk.Media.Video.AverageKeyFramesIntervalRefreshedEventArgs> AverageKeyFrameIntervalRefreshed
        {
            add
            {
                if (AverageKeyFrameIntervalRefreshedInternal == null)
                {
                    IVideoMetadataExtensionInstance.AverageKeyFrameIntervalRefreshed += OnAverageKeyFrameIntervalRefreshed;
                }
                AverageKeyFrameIntervalRefreshedInternal += value;
            }
            remove
            {
                AverageKeyFrameIntervalRefreshedInternal -= value;
                if (AverageKeyFrameIntervalRefreshedInternal == null)
                {
                    IVideoMetadataExtensionInstance.AverageKeyFrameIntervalRefreshed -= OnAverageKeyFrameIntervalRefreshed;
                }
            }
        }

        private event EventHandler<Lantedor.Sdk.Media.BitRateRefreshedEventArgs> BitRateRefreshedInternal;

        /// <summary>
        /// Uses the same first-in, last-out subscription pattern as
        /// AverageKeyFrameIntervalRefreshed, relaying through OnBitRateRefreshed.
        /// </summary>
        public event EventHandler<Lantedor.Sdk.Media.BitRateRefreshedEventArgs> BitRateRefreshed
        {
            add
            {
                if (BitRateRefreshedInternal == null)
                {
                    IVideoMetadataExtensionInstance.BitRateRefreshed += OnBitRateRefreshed;
                }
                BitRateRefreshedInternal += value;
            }
            remove
            {
                BitRateRefreshedInternal -= value;
                if (BitRateRefreshedInternal == null)
                {
                    IVideoMetadataExtensionInstance.BitRateRefreshed -= OnBitRateRefreshed;
                }
            }
        }

        private event EventHandler<Lantedor.Sdk.Media.Video.EncodingTypeChangedEventArgs> EncodingTypeChangedInternal;

        /// <summary>
        /// Same pattern: the relay stays attached to the inner EncodingTypeChanged only while this
        /// list is non-null.
        /// </summary>
        public event EventHandler<Lantedor.Sdk.Media.Video.EncodingTypeChangedEventArgs> EncodingTypeChanged
        {
            add
            {
                if (EncodingTypeChangedInternal == null)
                {
                    IVideoMetadataExtensionInstance.EncodingTypeChanged += OnEncodingTypeChanged;
                }
                EncodingTypeChangedInternal += value;
            }
            remove
            {
                EncodingTypeChangedInternal -= value;
                if (EncodingTypeChangedInternal == null)
                {
                    IVideoMetadataExtensionInstance.EncodingTypeChanged -= OnEncodingTypeChanged;
                }
            }
        }

        private event EventHandler<Lantedor.Sdk.Media.FrameRateRefreshedEventArgs> FrameRateRefreshedInternal;

        /// <summary>
        /// Same lazy attach and detach, keyed on FrameRateRefreshedInternal becoming non-null or
        /// null.
        /// </summary>
        public event EventHandler<Lantedor.Sdk.Media.FrameRateRefreshedEventArgs> FrameRateRefreshed
        {
            add
            {
                if (FrameRateRefreshedInternal == null)
                {
                    IVideoMetadataExtensionInstance.FrameRateRefreshed += OnFrameRateRefreshed;
                }
                FrameRateRefreshedInternal += value;
            }
            remove
            {
                FrameRateRefreshedInternal -= value;
                if (FrameRateRefreshedInternal == null)
                {
                    IVideoMetadataExtensionInstance.FrameRateRefreshed -= OnFrameRateRefreshed;
                }
            }
        }

        private event EventHandler<Lantedor.Sdk.Media.IpSourceRefreshedEventArgs> IpSourceRefreshedInternal;

        /// <summary>
        /// Same pattern, relaying through OnIpSourceRefreshed.
        /// </summary>
        public event EventHandler<Lantedor.Sdk.Media.IpSourceRefreshedEventArgs> IpSourceRefreshed
        {
            add
            {
                if (IpSourceRefreshedInternal == null)
                {
                    IVideoMetadataExtensionInstance.IpSourceRefreshed += OnIpSourceRefreshed;
                }
                IpSourceRefreshedInternal += value;
            }
            remove
            {
                IpSourceRefreshedInternal -= value;
                if (IpSourceRefreshedInternal == null)
                {
                    IVideoMetadataExtensionInstance.IpSourceRefreshed -= OnIpSourceRefreshed;
                }
            }
        }

        private event EventHandler<Lantedor.Sdk.Media.IpSourceRefreshedEventArgs> MulticastIpSourceRefreshedInternal;

        /// <summary>
        /// Shares the argument type with IpSourceRefreshed but keeps its own list and relay
        /// handler. Subscribers of one event never receive raises of the other.
        /// </summary>
        public event EventHandler<Lantedor.Sdk.Media.IpSourceRefreshedEventArgs> MulticastIpSourceRefreshed
        {
            add
            {
                if (MulticastIpSourceRefreshedInternal == null)
                {
                    IVideoMetadataExtensionInstance.MulticastIpSourceRefreshed += OnMulticastIpSourceRefreshed;
                }
                MulticastIpSourceRefreshedInternal += value;
            }
            remove
            {
                MulticastIpSourceRefreshedInternal -= value;
                if (MulticastIpSourceRefreshedInternal == null)
                {
                    IVideoMetadataExtensionInstance.MulticastIpSourceRefreshed -= OnMulticastIpSourceRefreshed;
                }
            }
        }

        private event EventHandler<Lantedor.Sdk.Media.RtpPacketsLostRefreshedEventArgs> PacketsLostRefreshedInternal;

        /// <summary>
        /// Same lazy attach and detach for the packets-lost relay.
        /// </summary>
        public event EventHandler<Lantedor.Sdk.Media.RtpPacketsLostRefreshedEventArgs> PacketsLostRefreshed
        {
            add
            {
                if (PacketsLostRefreshedInternal == null)
                {
                    IVideoMetadataExtensionInstance.PacketsLostRefreshed += OnPacketsLostRefreshed;
                }
                PacketsLostRefreshedInternal += value;
            }
            remove
            {
                PacketsLostRefreshedInternal -= value;
                if (PacketsLostRefreshedInternal == null)
                {
                    IVideoMetadataExtensionInstance.PacketsLostRefreshed -= OnPacketsLostRefreshed;
                }
            }
        }

        private event EventHandler<Lantedor.Sdk.Media.StartedSinceRefreshedEventArgs> StartedSinceRefreshedInternal;

        /// <summary>
        /// Same pattern, and the last of the eight events that Dispose detaches.
        /// </summary>
        public event EventHandler<Lantedor.Sdk.Media.StartedSinceRefreshedEventArgs> StartedSinceRefreshed
        {
            add
            {
                if (StartedSinceRefreshedInternal == null)
                {
                    IVideoMetadataExtensionInstance.StartedSinceRefreshed += OnStartedSinceRefreshed;
                }
                StartedSinceRefreshedInternal += value;
            }
            remove
            {
                StartedSinceRefreshedInternal -= value;
                if (StartedSinceRefreshedInternal == null)
                {
                    IVideoMetadataExtensionInstance.StartedSinceRefreshed -= OnStartedSinceRefreshed;
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Copies the delegate to a local before testing it, so a remove that empties the list
        /// between the check and the call cannot cause a null invocation. The sender is forwarded
        /// as received rather than replaced by this wrapper. The bridge arguments are converted to
        /// the internal type once per raise and shared by all subscribers.
        /// </summary>
        private void OnAverageKeyFrameIntervalRefreshed(object sender, Lantedor.Sdk.Media.Bridge.Video.AverageKeyFramesIntervalRefreshedEventArgs e)
        {
            var handler = AverageKeyFrameIntervalRefreshedInternal;
            if (handler != null)
            {
                handler(sender, Lantedor.AverageKeyFramesIntervalRefreshedEventArgsExtentions.ToInternal(e));
            }
        }

        /// <summary>
        /// Same copy-check-invoke shape, converting with BitRateRefreshedEventArgsExtentions.
        /// </summary>
        private void OnBitRateRefreshed(object sender, Lantedor.Sdk.Media.Bridge.BitRateRefreshedEventArgs e)
        {
            var handler = BitRateRefreshedInternal;
            if (handler != null)
            {
                handler(sender, Lantedor.BitRateRefreshedEventArgsExtentions.ToInternal(e));
            }
        }

        private void OnEncodingTypeChanged(object sender, Lantedor.Sdk.Media.Bridge.Video.EncodingTypeChangedEventArgs e)
        {
            var handler = EncodingTypeChangedInternal;
            if (handler != null)
            {
                handler(sender, Lantedor.EncodingTypeChangedEventArgsExtentions.ToInternal(e));
            }
        }

        /// <summary>
        /// Same shape, converting with FrameRateRefreshedEventArgsExtentions before invoking
        /// subscribers.
        /// </summary>
        private void OnFrameRateRefreshed(object sender, Lantedor.Sdk.Media.Bridge.FrameRateRefreshedEventArgs e)
        {
            var handler = FrameRateRefreshedInternal;
            if (handler != null)
            {
                handler(sender, Lantedor.FrameRateRefreshedEventArgsExtentions.ToInternal(e));
            }
        }

        private void OnIpSourceRefreshed(object sender, Lantedor.Sdk.Media.Bridge.IpSourceRefreshedEventArgs e)
        {
            var handler = IpSourceRefreshedInternal;
            if (handler != null)
            {
                handler(sender, Lantedor.IpSourceRefreshedEventArgsExtentions.ToInternal(e));
            }
        }

        /// <summary>
        /// Uses the same converter as OnIpSourceRefreshed; only the target list differs.
        /// </summary>
        private void OnMulticastIpSourceRefreshed(object sender, Lantedor.Sdk.Media.Bridge.IpSourceRefreshedEventArgs e)
        {
            var handler = MulticastIpSourceRefreshedInternal;
            if (handler != null)
            {
                handler(sender, Lantedor.IpSourceRefreshedEventArgsExtentions.ToInternal(e));
            }
        }

        private void OnPacketsLostRefreshed(object sender, Lantedor.Sdk.Media.Bridge.RtpPacketsLostRefreshedEventArgs e)
        {
            var handler = PacketsLostRefreshedInternal;
            if (handler != null)
            {
                handler(sender, Lantedor.RtpPacketsLostRefreshedEventArgsExtentions.ToInternal(e));
            }
        }

        /// <summary>
        /// Last relay; like the others, it does nothing when no outside handler is attached.
        /// </summary>
        private void OnStartedSinceRefreshed(object sender, Lantedor.Sdk.Media.Bridge.StartedSinceRefreshedEventArgs e)
        {
            var handler = StartedSinceRefreshedInternal;
            if (handler != null)
            {
                handler(sender, Lantedor.StartedSinceRefreshedEventArgsExtentions.ToInternal(e));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts the parameters to the bridge type before the call and returns the inner result
        /// unchanged.
        /// </summary>
        public bool Initialize(Lantedor.Sdk.Media.Video.InitializationParameters initializationParameters)
        {
            try
            {
                return IVideoMetadataExtensionInstance.Initialize(Lantedor.InitializationParametersExtentions.ToBridge(initializationParameters));
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// A pure forward with no argument conversion; ResetState below has the same shape.
        /// </summary>
        public void InitializeExtension()
        {
            try
            {
                IVideoMetadataExtensionInstance.InitializeExtension();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        public void ResetState()
        {
            try
            {
                IVideoMetadataExtensionInstance.ResetState();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Converts the internal CustomMessage to its bridge form with ToBridge before handing it
        /// over.
        /// </summary>
        public void ReceiveCustomMessage(Lantedor.Sdk.Media.Extension.Contract.CustomMessage message)
        {
            try
            {
                IVideoMetadataExtensionInstance.ReceiveCustomMessage(Lantedor.CustomMessageExtentions.ToBridge(message));
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// The wrapper already implements the internal interface, so it returns itself. By
        /// contrast, IVideoMetadataExtensionExtentions.ToInternal builds a new wrapper on each
        /// call, so two calls on one bridge object yield two distinct wrappers.
        /// </summary>
        public Lantedor.Sdk.Media.Extension.Video.IVideoMetadataExtension ToInternal()
        {
            return this;
        }

        /// <summary>
        /// Detaches all eight relay handlers without checking whether they were attached, then runs
        /// the Dispose(true) hook, and finally disposes the inner object through an IDisposable
        /// cast. That cast throws InvalidCastException if the inner object does not implement
        /// IDisposable. The private lists are left as they are, so if subscribers remain, a later
        /// add sees a non-null list and does not reattach the relay.
        /// </summary>
        public void Dispose()
        {
            IVideoMetadataExtensionInstance.AverageKeyFrameIntervalRefreshed -= OnAverageKeyFrameIntervalRefreshed;
            IVideoMetadataExtensionInstance.BitRateRefreshed -= OnBitRateRefreshed;
            IVideoMetadataExtensionInstance.EncodingTypeChanged -= OnEncodingTypeChanged;
            IVideoMetadataExtensionInstance.FrameRateRefreshed -= OnFrameRateRefreshed;
            IVideoMetadataExtensionInstance.IpSourceRefreshed -= OnIpSourceRefreshed;
            IVideoMetadataExtensionInstance.MulticastIpSourceRefreshed -= OnMulticastIpSourceRefreshed;
            IVideoMetadataExtensionInstance.PacketsLostRefreshed -= OnPacketsLostRefreshed;
            IVideoMetadataExtensionInstance.StartedSinceRefreshed -= OnStartedSinceRefreshed;
            Dispose(true);
            ((IDisposable)IVideoMetadataExtensionInstance).Dispose();
        }

        /// <summary>
        /// Empty override point for subclasses. disposing is true when called from Dispose() and
        /// false when called from the finalizer. On the Dispose() path it runs after the relays are
        /// detached and before the inner object is disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
