/*
 * Wraps an inner Lantedor.Sdk.Media.Ptz.PtzCoordinatesManager and exposes it through the bridge
 * API. Each public method converts its arguments with ToInternal, forwards the call to the wrapped
 * instance, and rethrows any inner SdkException as the bridge SdkException. Each public event is
 * relayed lazily: the first outer subscriber hooks a private On* handler onto the matching inner
 * event, and removing the last one unhooks it. The On* handlers convert the event args with
 * ToBridge and report this wrapper as sender in place of the inner instance. The wrapper owns the
 * inner object: Dispose unhooks every relay, disposes the inner object, and clears the reference.
 */
#pragma warning disable 1634, 1691, 618

using System;
using Lantedor.Sdk;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge.Ptz
{
    /// <summary>
    /// This class is used to manage a connection on a Lantedor Security Center client.
    /// It uses PTZ conversion services provided by Lantedor Media Server to convert PTZ values.
    /// </summary>
    public sealed class PtzCoordinatesManager : IDisposable
    {
        #region Variables

        /// <summary>
        /// Set once Dispose(bool) has run, so the unhooking and the inner disposal happen at most
        /// once, whether reached through Dispose or through the finalizer.
        /// </summary>
        private bool m_disposed;

        #endregion

        #region Properties

        /// <summary>
        /// The wrapped instance that every method, event accessor and relay handler dereferences.
        /// It is assigned by the internal constructor and set to null by Dispose(bool), so any
        /// member used after disposal dereferences null.
        /// </summary>
        protected internal global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesManager PtzCoordinatesManagerInstance { get; protected set; }

        #endregion

        #region Events

        /// <summary>
        /// Backing delegate for outer subscribers. Its null state records whether the relay is
        /// currently hooked onto the inner CoordinatesReceived event.
        /// </summary>
        private event EventHandler<PtzCoordinatesEventArgs> CoordinatesReceivedInternal;
        /// <summary>
        /// Occurs when coordinates are received.
        /// </summary>
        public event EventHandler<PtzCoordinatesEventArgs> CoordinatesReceived
        {
            add
            {
                // Hooks the relay only for the first subscriber. Without this check, each add
                // would attach another OnCoordinatesReceived, and every inner raise would then
                // call the outer handlers once per attachment.
                if (CoordinatesReceivedInternal == null)
                    PtzCoordinatesManagerInstance.CoordinatesReceived += new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesEventArgs>(OnCoordinatesReceived);

                CoordinatesReceivedInternal += value;
            }
            remove
            {
                // Removal comes before the null check, so the inner event is unhooked exactly when
                // the last outer handler leaves. Removing a handler that was never added leaves
                // the delegate unchanged.
                CoordinatesReceivedInternal -= value;

                // A new delegate instance is enough to unsubscribe, because delegate equality
                // compares target and method, not identity.
                if (CoordinatesReceivedInternal == null)
                    PtzCoordinatesManagerInstance.CoordinatesReceived -= new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesEventArgs>(OnCoordinatesReceived);
            }
        }

        /// <summary>
        /// Same lazy relay as CoordinatesReceived, here for the normalized variant of the inner
        /// event.
        /// </summary>
        private event EventHandler<PtzNormalizedCoordinatesEventArgs> NormalizedCoordinatesReceivedInternal;
        /// <summary>
        /// Occurs when normalized coordinates are received.
        /// </summary>
        public event EventHandler<PtzNormalizedCoordinatesEventArgs> NormalizedCoordinatesReceived
        {
            add
            {
                // The first normalized subscriber attaches OnNormalizedCoordinatesReceived. Later
                // subscribers only extend the outer list.
                if (NormalizedCoordinatesReceivedInternal == null)
                    PtzCoordinatesManagerInstance.NormalizedCoordinatesReceived += new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs>(OnNormalizedCoordinatesReceived);

                NormalizedCoordinatesReceivedInternal += value;
            }
            remove
            {
                NormalizedCoordinatesReceivedInternal -= value;

                if (NormalizedCoordinatesReceivedInternal == null)
                    PtzCoordinatesManagerInstance.NormalizedCoordinatesReceived -= new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs>(OnNormalizedCoordinatesReceived);
            }
        }

        /// <summary>
        /// Relay state for PtzStarted, following the first-add, last-remove pattern used above.
        /// </summary>
        private event EventHandler<PtzCoordinatesEventArgs> PtzStartedInternal;
        /// <summary>
        /// Occurs when PTZ to a position has started.
        /// </summary>
        public event EventHandler<PtzCoordinatesEventArgs> PtzStarted
        {
            add
            {
                if (PtzStartedInternal == null)
                    PtzCoordinatesManagerInstance.PtzStarted += new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesEventArgs>(OnPtzStarted);

                PtzStartedInternal += value;
            }
            remove
            {
                PtzStartedInternal -= value;

                if (PtzStartedInternal == null)
                    PtzCoordinatesManagerInstance.PtzStarted -= new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesEventArgs>(OnPtzStarted);
            }
        }

        /// <summary>
        /// Relay state for NormalizedPtzStarted. The inner subscription exists only while this
        /// delegate is non-null.
        /// </summary>
        private event EventHandler<PtzNormalizedCoordinatesEventArgs> NormalizedPtzStartedInternal;
        /// <summary>
        /// Occurs when normalized PTZ to a position has started.
        /// </summary>
        public event EventHandler<PtzNormalizedCoordinatesEventArgs> NormalizedPtzStarted
        {
            add
            {
                if (NormalizedPtzStartedInternal == null)
                    PtzCoordinatesManagerInstance.NormalizedPtzStarted += new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs>(OnNormalizedPtzStarted);

                NormalizedPtzStartedInternal += value;
            }
            remove
            {
                NormalizedPtzStartedInternal -= value;

                if (NormalizedPtzStartedInternal == null)
                    PtzCoordinatesManagerInstance.NormalizedPtzStarted -= new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs>(OnNormalizedPtzStarted);
            }
        }

        /// <summary>
        /// Relay state for PtzStopped.
        /// </summary>
        private event EventHandler<PtzCoordinatesEventArgs> PtzStoppedInternal;
        /// <summary>
        /// Occurs when PTZ to a position has stopped.
        /// </summary>
        public event EventHandler<PtzCoordinatesEventArgs> PtzStopped
        {
            add
            {
                if (PtzStoppedInternal == null)
                    PtzCoordinatesManagerInstance.PtzStopped += new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesEventArgs>(OnPtzStopped);
                PtzStoppedInternal += value;
            }
            remove
            {
                PtzStoppedInternal -= value;

                if (PtzStoppedInternal == null)
                    PtzCoordinatesManagerInstance.PtzStopped -= new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesEventArgs>(OnPtzStopped);
            }
        }

        /// <summary>
        /// Relay state for NormalizedPtzStopped.
        /// </summary>
        private event EventHandler<PtzNormalizedCoordinatesEventArgs> NormalizedPtzStoppedInternal;
        /// <summary>
        /// Occurs when normalized PTZ to a position has stopped.
        /// </summary>
        public event EventHandler<PtzNormalizedCoordinatesEventArgs> NormalizedPtzStopped
        {
            add
            {
                if (NormalizedPtzStoppedInternal == null)
                    PtzCoordinatesManagerInstance.NormalizedPtzStopped += new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs>(OnNormalizedPtzStopped);

                NormalizedPtzStoppedInternal += value;
            }
            remove
            {
                NormalizedPtzStoppedInternal -= value;

                if (NormalizedPtzStoppedInternal == null)
                    PtzCoordinatesManagerInstance.NormalizedPtzStopped -= new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs>(OnNormalizedPtzStopped);
            }
        }

        /// <summary>
        /// Relay state for UnhandledException. Unlike the coordinate events, its args are
        /// System.UnhandledExceptionEventArgs, so they need no conversion between layers.
        /// </summary>
        private event System.UnhandledExceptionEventHandler UnhandledExceptionInternal;
        /// <summary>
        /// Occurs when related player OnUnhandledException event is occured.
        /// </summary>
        public event UnhandledExceptionEventHandler UnhandledException
        {
            add
            {
                if (UnhandledExceptionInternal == null)
                    PtzCoordinatesManagerInstance.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);

                UnhandledExceptionInternal += value;
            }
            remove
            {
                UnhandledExceptionInternal -= value;
                if (UnhandledExceptionInternal == null)
                    PtzCoordinatesManagerInstance.UnhandledException -= new UnhandledExceptionEventHandler(OnUnhandledException);

            }
        }

        /// <summary>
        /// Entry point for inner CoordinatesReceived raises. It forwards to outer subscribers after
        /// translating the sender and the args into bridge types.
        /// </summary>
        private void OnCoordinatesReceived(object sender, global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesEventArgs e)
        {
            // Does nothing when no outer handler is registered at the moment of the raise.
            if (CoordinatesReceivedInternal != null)
            {
                // When the inner instance is the sender, outer subscribers receive this wrapper
                // instead. Any other sender goes through TryConvertToBridge. In both cases the
                // args are converted with ToBridge on each raise.
                if (object.ReferenceEquals(sender, PtzCoordinatesManagerInstance))
                    CoordinatesReceivedInternal(this, e.ToBridge());
                else
                    CoordinatesReceivedInternal(sender.TryConvertToBridge(), e.ToBridge());
            }
        }

        private void OnNormalizedCoordinatesReceived(object sender, global::Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs e)
        {
            if (NormalizedCoordinatesReceivedInternal != null)
            {
                // Same sender substitution as OnCoordinatesReceived, applied to the normalized
                // args type.
                if (object.ReferenceEquals(sender, PtzCoordinatesManagerInstance))
                    NormalizedCoordinatesReceivedInternal(this, e.ToBridge());
                else
                    NormalizedCoordinatesReceivedInternal(sender.TryConvertToBridge(), e.ToBridge());
            }
        }

        private void OnPtzStarted(object sender, global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesEventArgs e)
        {
            if (PtzStartedInternal != null)
            {
                // Reports this wrapper as the sender when the raise comes from the wrapped
                // instance.
                if (object.ReferenceEquals(sender, PtzCoordinatesManagerInstance))
                    PtzStartedInternal(this, e.ToBridge());
                else
                    PtzStartedInternal(sender.TryConvertToBridge(), e.ToBridge());
            }
        }

        private void OnNormalizedPtzStarted(object sender, global::Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs e)
        {
            if (NormalizedPtzStartedInternal != null)
            {
                // Normalized started relay, using the same sender rule.
                if (object.ReferenceEquals(sender, PtzCoordinatesManagerInstance))
                    NormalizedPtzStartedInternal(this, e.ToBridge());
                else
                    NormalizedPtzStartedInternal(sender.TryConvertToBridge(), e.ToBridge());
            }
        }

        private void OnPtzStopped(object sender, global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesEventArgs e)
        {
            if (PtzStoppedInternal != null)
            {
                // Stopped relay, using the same sender rule.
                if (object.ReferenceEquals(sender, PtzCoordinatesManagerInstance))
                    PtzStoppedInternal(this, e.ToBridge());
                else
                    PtzStoppedInternal(sender.TryConvertToBridge(), e.ToBridge());
            }
        }

        private void OnNormalizedPtzStopped(object sender, global::Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs e)
        {
            if (NormalizedPtzStoppedInternal != null)
            {
                // Normalized stopped relay, using the same sender rule.
                if (object.ReferenceEquals(sender, PtzCoordinatesManagerInstance))
                    NormalizedPtzStoppedInternal(this, e.ToBridge());
                else
                    NormalizedPtzStoppedInternal(sender.TryConvertToBridge(), e.ToBridge());
            }
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (UnhandledExceptionInternal != null)
            {
                // The exception args are passed through as-is. Only the sender is translated.
                if (object.ReferenceEquals(sender, PtzCoordinatesManagerInstance))
                    UnhandledExceptionInternal(this, e);
                else
                    UnhandledExceptionInternal(sender.TryConvertToBridge(), e);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the error that prevented transaction to execute.
        /// If ErrorDetails is null, there was no error.
        /// </summary>
        public Lantedor.Sdk.Media.Bridge.ErrorDetails ErrorDetails
        {
            // Reads the inner ErrorDetails and converts it to the bridge ErrorDetails type. The
            // read happens twice: once for the null test and again for the conversion.
            get
            {
                // A null inner value maps to null, meaning no error, so ToBridge is never called
                // on null.
                if (PtzCoordinatesManagerInstance.ErrorDetails == null)
                    return null;

                try
                {
                    return PtzCoordinatesManagerInstance.ErrorDetails.ToBridge(); 
                }
                catch(global::Lantedor.Sdk.SdkException ex)
                {
                    // A failure while converting the error surfaces as the bridge SdkException,
                    // built from the inner one.
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Lets bridge code wrap an existing inner instance. The public constructor goes through
        /// here with a freshly created one. Either way, this wrapper takes over disposal of that
        /// instance.
        /// </summary>
        internal PtzCoordinatesManager(global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesManager instance)
            : base()
        {
            // From here until Dispose, the instance is whatever was passed in. No null check is
            // made, so passing null defers the failure to the first member use.
            this.PtzCoordinatesManagerInstance = instance;
        }

        /// <summary>
        /// Constructor of PtzCoordinatesManager wrapper.
        /// </summary>
        public PtzCoordinatesManager()
            : this(new global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesManager())
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Makes the specified camera ptz with a pan and a tilt.
        /// </summary>
        /// <param name="commandType">Command type to perform</param>
        /// <param name="arg1">First value of the command</param>
        /// <param name="arg2">Second value of the command</param>
        public void ControlPtz(Lantedor.Sdk.Bridge.PtzCommandType commandType, int arg1, int arg2)
        {
            try
            {
                // Only the command type is converted; arg1 and arg2 are passed unchanged. Their
                // meaning depends on commandType, for example a pan and a tilt value.
                PtzCoordinatesManagerInstance.ControlPtz(commandType.ToInternal(), arg1, arg2);
            }
            catch(global::Lantedor.Sdk.SdkException ex)
            {
                // Only the inner SdkException is translated. Any other exception type propagates
                // unchanged to the caller.
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Initialize PtzCoordinatesManager.  
        /// </summary>
        /// <param name="sdkEngine">SDK Engine object used for the communication with the Lantedor Security Center.</param>
        /// <param name="cameraGuid">Identifier of the camera</param>
        public void Initialize(Lantedor.Sdk.Bridge.IEngine sdkEngine, Guid cameraGuid)
        {
            try
            {
                // Converts the bridge engine to its inner form before binding the wrapped manager
                // to the camera identified by cameraGuid.
                PtzCoordinatesManagerInstance.Initialize(sdkEngine.ToInternal(), cameraGuid);
            }
            catch(global::Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Initialize PtzCoordinatesManager.  
        /// </summary>
        /// <param name="sdkEngine">SDK Engine object used for the communication with the Lantedor Security Center.</param>
        /// <param name="cameraGuid">Identifier of the camera</param>
        /// <param name="clientSubnet">GUID that identifies the subnet covered by the PTZ conversion service used</param>
        public void Initialize(Lantedor.Sdk.Bridge.IEngine sdkEngine, Guid cameraGuid, Guid clientSubnet)
        {
            try
            {
                // Same as the two-argument overload, but also passes clientSubnet through to
                // select the subnet of the conversion service.
                PtzCoordinatesManagerInstance.Initialize(sdkEngine.ToInternal(), cameraGuid, clientSubnet);
            }
            catch(global::Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Sets position using raw (non-normalized) coordinates.
        /// </summary>
        /// <param name="positionType">Coordinates type to set</param>
        /// <param name="pan">Pan</param>
        /// <param name="tilt">Tilt</param>
        /// <param name="zoom">Zoom</param>
        public void SetCoordinates(PtzCoordinatesType positionType, double pan, double tilt, double zoom)
        {
            try
            {
                // The raw pan, tilt and zoom values are forwarded without range checks here.
                // Validation, if any, is left to the inner manager.
                PtzCoordinatesManagerInstance.SetCoordinates(positionType.ToInternal(), pan, tilt, zoom);
            }
            catch(global::Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Sets position using normalized (independent of units) coordinates.
        /// </summary>
        /// <param name="normalizedCoordinates">Normalized coordinates object</param>
        public void SetNormalizedCoordinates(PtzNormalizedCoordinates normalizedCoordinates)
        {
            try{
            // Converts the bridge PtzNormalizedCoordinates object to the inner type before
            // forwarding.
            PtzCoordinatesManagerInstance.SetNormalizedCoordinates(normalizedCoordinates.ToInternal());
            }
            catch(global::Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }

        }

        #endregion

        #region Dispose methods

        /// <summary>
        /// Finalizer path: it still unhooks the relay handlers, but passes false so the inner
        /// instance is not disposed from the finalizer thread.
        /// </summary>
        ~PtzCoordinatesManager()
        {
            this.Dispose(false);
        }


        /// <summary>
        /// Releases all resources used By the current instance of the <see cref="T:PtzCoordinatesManager"/> class.
        /// </summary>
        public void Dispose()
        {
            // Runs the full cleanup, including disposing the inner instance.
            this.Dispose(true);
            // Cleanup is already done, so the finalizer is suppressed and does not repeat it.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls, or a Dispose followed by finalization, return without
            // touching the already-null reference.
            if (!m_disposed)
            {
                // All seven inner subscriptions are removed regardless of which were hooked.
                // Removing a handler that is not attached leaves the inner event unchanged.
                PtzCoordinatesManagerInstance.CoordinatesReceived -= new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesEventArgs>(OnCoordinatesReceived);
                PtzCoordinatesManagerInstance.NormalizedCoordinatesReceived -= new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs>(OnNormalizedCoordinatesReceived);
                PtzCoordinatesManagerInstance.PtzStarted -= new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesEventArgs>(OnPtzStarted);
                PtzCoordinatesManagerInstance.NormalizedPtzStarted -= new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs>(OnNormalizedPtzStarted);
                PtzCoordinatesManagerInstance.PtzStopped -= new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzCoordinatesEventArgs>(OnPtzStopped);
                PtzCoordinatesManagerInstance.NormalizedPtzStopped -= new EventHandler<global::Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs>(OnNormalizedPtzStopped);
                PtzCoordinatesManagerInstance.UnhandledException -= new UnhandledExceptionEventHandler(OnUnhandledException);

                // The inner object is disposed only on the explicit Dispose path, never from the
                // finalizer.
                if (disposing)
                {
                    PtzCoordinatesManagerInstance.Dispose();
                }

                // Drops the reference whether or not the inner object was disposed here. From now
                // on, any method, property or event accessor dereferences null.
                PtzCoordinatesManagerInstance = null;
                // Marks the object disposed only after all cleanup steps have run.
                m_disposed = true;
            }
        }

        #endregion
    }
}
