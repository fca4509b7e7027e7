/*
 * Adapts a bridge-side IVideoPlaybackExtension, held in IVideoPlaybackExtensionInstance, to the
 * internal Media.Extension.Video.IVideoPlaybackExtension and IMediaExtension interfaces by
 * forwarding calls to it. Arguments and results of bridge types are converted on the way with
 * ToBridge and ToInternal, and null lists and async results pass through as null. Properties and
 * methods, except HostingContext and the disposal members, catch Sdk.SdkException from the wrapped
 * object and rethrow it inside a new Sdk.Bridge.SdkException. Events are relayed lazily: a
 * forwarding handler sits on the wrapped event only while this wrapper has subscribers. Dispose
 * detaches all five forwarders, runs the Dispose(bool) hook, then disposes the wrapped object.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sdk.BridgeGenerator.Attributes;

namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
    /// <summary>
    /// Video playback extension.
    /// </summary>
    [InterfaceWrapper(typeof(IVideoPlaybackExtension))]
    internal partial class VideoPlaybackExtension : Media.Extension.Video.IVideoPlaybackExtension, Media.Extension.IMediaExtension, IDisposable
    {
        #region Events

        /// <summary>
        /// Event InvalidSequenceList.
        /// </summary>
        private event EventHandler InvalidSequenceListInternal;

        /// <summary>
        /// Event InvalidSequenceList.
        /// </summary>
        public event EventHandler InvalidSequenceList
        {
            add
            {
                // A null internal delegate means this is the first subscriber, so the forwarder is
                // attached to the wrapped event now. Example: adding h1 attaches
                // OnInvalidSequenceList and stores h1; adding h2 then only combines h2, leaving a
                // single forwarder on the wrapped object.
                if (InvalidSequenceListInternal == null)
                {
                    IVideoPlaybackExtensionInstance.InvalidSequenceList += OnInvalidSequenceList;
                }
                // The null check has to run before this combine; with the order swapped the check
                // would never see null and the forwarder would never be attached.
                InvalidSequenceListInternal += value;
            }
            remove
            {
                InvalidSequenceListInternal -= value;
                // The handler is removed first and the delegate tested afterwards, so the
                // forwarder is detached only when the last subscriber leaves. Continuing the
                // example: removing h1 leaves h2 and the forwarder stays; removing h2 empties the
                // delegate and OnInvalidSequenceList is detached.
                if (InvalidSequenceListInternal == null)
                {
                    IVideoPlaybackExtensionInstance.InvalidSequenceList -= OnInvalidSequenceList;
                }
            }
        }
        /// <summary>
        /// Event PlayingModeChange.
        /// </summary>
        private event EventHandler PlayingModeChangeInternal;

        /// <summary>
        /// Event PlayingModeChange.
        /// </summary>
        public event EventHandler PlayingModeChange
        {
            add
            {
                // Same lazy pattern: only the first handler attaches OnPlayingModeChange to the
                // wrapped PlayingModeChange.
                if (PlayingModeChangeInternal == null)
                {
                    IVideoPlaybackExtensionInstance.PlayingModeChange += OnPlayingModeChange;
                }
                PlayingModeChangeInternal += value;
            }
            remove
            {
                PlayingModeChangeInternal -= value;
                // Detach from the wrapped event only once no handler remains here.
                if (PlayingModeChangeInternal == null)
                {
                    IVideoPlaybackExtensionInstance.PlayingModeChange -= OnPlayingModeChange;
                }
            }
        }
        /// <summary>
        /// Event BufferingProgress.
        /// </summary>
        private event EventHandler<Media.BufferingProgressChangedEventArgs> BufferingProgressInternal;

        /// <summary>
        /// Event BufferingProgress.
        /// </summary>
        public event EventHandler<Media.BufferingProgressChangedEventArgs> BufferingProgress
        {
            add
            {
                // The first subscriber attaches OnBufferingProgress, which converts the bridge
                // arguments before relaying them.
                if (BufferingProgressInternal == null)
                {
                    IVideoPlaybackExtensionInstance.BufferingProgress += OnBufferingProgress;
                }
                BufferingProgressInternal += value;
            }
            remove
            {
                BufferingProgressInternal -= value;
                // The last removal detaches the forwarder, so an unobserved wrapped event no
                // longer calls into this wrapper.
                if (BufferingProgressInternal == null)
                {
                    IVideoPlaybackExtensionInstance.BufferingProgress -= OnBufferingProgress;
                }
            }
        }
        /// <summary>
        /// Event MediaAvailableChange.
        /// </summary>
        private event EventHandler<Media.Video.MediaAvailableChangedEventArgs> MediaAvailableChangeInternal;

        /// <summary>
        /// Event MediaAvailableChange.
        /// </summary>
        public event EventHandler<Media.Video.MediaAvailableChangedEventArgs> MediaAvailableChange
        {
            add
            {
                // Only the first handler attaches OnMediaAvailableChange to the wrapped event.
                if (MediaAvailableChangeInternal == null)
                {
                    IVideoPlaybackExtensionInstance.MediaAvailableChange += OnMediaAvailableChange;
                }
                MediaAvailableChangeInternal += value;
            }
            remove
            {
                MediaAvailableChangeInternal -= value;
                // The forwarder stays attached while any handler remains.
                if (MediaAvailableChangeInternal == null)
                {
                    IVideoPlaybackExtensionInstance.MediaAvailableChange -= OnMediaAvailableChange;
                }
            }
        }
        /// <summary>
        /// Event PlaybackStateChange.
        /// </summary>
        private event EventHandler<Media.Video.PlaybackStateChangeEventArgs> PlaybackStateChangeInternal;

        /// <summary>
        /// Event PlaybackStateChange.
        /// </summary>
        public event EventHandler<Media.Video.PlaybackStateChangeEventArgs> PlaybackStateChange
        {
            add
            {
                // Only the first handler attaches OnPlaybackStateChange to the wrapped event.
                if (PlaybackStateChangeInternal == null)
                {
                    IVideoPlaybackExtensionInstance.PlaybackStateChange += OnPlaybackStateChange;
                }
                PlaybackStateChangeInternal += value;
            }
            remove
            {
                PlaybackStateChangeInternal -= value;
                // Emptying the delegate is the only path that detaches the forwarder.
                if (PlaybackStateChangeInternal == null)
                {
                    IVideoPlaybackExtensionInstance.PlaybackStateChange -= OnPlaybackStateChange;
                }
            }
        }

        /// <summary>
        /// Gets the OnInvalidSequenceList(...).
        /// </summary>
        private void OnInvalidSequenceList(object sender, EventArgs e)
        {
            // Relays to every handler added through InvalidSequenceList. The sender is passed on
            // unchanged, so handlers receive whatever sender the wrapped object supplied, not this
            // wrapper. The null-conditional call makes a raise with no handlers a no-op.
            InvalidSequenceListInternal?.Invoke(sender, e);
        }

        /// <summary>
        /// Gets the OnPlayingModeChange(...).
        /// </summary>
        private void OnPlayingModeChange(object sender, EventArgs e)
        {
            // Plain EventArgs need no conversion and are passed through as received.
            PlayingModeChangeInternal?.Invoke(sender, e);
        }

        /// <summary>
        /// Gets the OnBufferingProgress(...).
        /// </summary>
        private void OnBufferingProgress(object sender, Media.Bridge.BufferingProgressChangedEventArgs e)
        {
            // The wrapped event carries Media.Bridge.BufferingProgressChangedEventArgs; ToInternal
            // turns them into the Media.BufferingProgressChangedEventArgs that this wrapper's
            // subscribers expect.
            BufferingProgressInternal?.Invoke(sender, e.ToInternal());
        }

        /// <summary>
        /// Gets the OnMediaAvailableChange(...).
        /// </summary>
        private void OnMediaAvailableChange(object sender, Media.Bridge.Video.MediaAvailableChangedEventArgs e)
        {
            // Converts the bridge video MediaAvailableChangedEventArgs to the internal type before
            // invoking subscribers.
            MediaAvailableChangeInternal?.Invoke(sender, e.ToInternal());
        }

        /// <summary>
        /// Gets the OnPlaybackStateChange(...).
        /// </summary>
        private void OnPlaybackStateChange(object sender, Media.Bridge.Video.PlaybackStateChangeEventArgs e)
        {
            // Converts the bridge PlaybackStateChangeEventArgs with ToInternal; the sender still
            // comes from the wrapped object.
            PlaybackStateChangeInternal?.Invoke(sender, e.ToInternal());
        }

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets the VideoPlaybackCapabilities.
        /// </summary>
        public virtual Media.Extension.Video.VideoPlaybackCapabilities VideoPlaybackCapabilities
        {
            get
            {
                // The bridge capabilities are converted with ToInternal inside the try, so an
                // Sdk.SdkException from the getter or from the conversion is rethrown as
                // Sdk.Bridge.SdkException. Other exception types pass through unchanged.
                try
                {
                    return IVideoPlaybackExtensionInstance.VideoPlaybackCapabilities.ToInternal();
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }
        /// <summary>
        /// Gets the IsForward.
        /// </summary>
        public virtual System.Boolean IsForward
        {
            get
            {
                try
                {
                    // A bool needs no conversion and is returned exactly as the wrapped object
                    // reports it.
                    return IVideoPlaybackExtensionInstance.IsForward;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }
        /// <summary>
        /// Gets the IsKeyFrameOnly.
        /// </summary>
        public virtual System.Boolean IsKeyFrameOnly
        {
            get
            {
                try
                {
                    return IVideoPlaybackExtensionInstance.IsKeyFrameOnly;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }
        /// <summary>
        /// Gets the PlaySpeed.
        /// </summary>
        public virtual System.Single PlaySpeed
        {
            get
            {
                try
                {
                    // The float speed is returned as read, with no conversion or range check here.
                    return IVideoPlaybackExtensionInstance.PlaySpeed;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }
        /// <summary>
        /// Gets / sets the SkipHoles.
        /// </summary>
        public virtual System.Boolean SkipHoles
        {
            get
            {
                try
                {
                    return IVideoPlaybackExtensionInstance.SkipHoles;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    // The value goes to the wrapped object unchanged; any checking is left to it.
                    IVideoPlaybackExtensionInstance.SkipHoles = value;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }
        /// <summary>
        /// Gets the PlaybackState.
        /// </summary>
        public virtual Media.Video.PlaybackState PlaybackState
        {
            get
            {
                try
                {
                    // The bridge playback state is converted to Media.Video.PlaybackState by
                    // ToInternal.
                    return IVideoPlaybackExtensionInstance.PlaybackState.ToInternal();
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }
        /// <summary>
        /// Gets / sets the FriendlyName.
        /// </summary>
        public virtual System.String FriendlyName
        {
            get
            {
                try
                {
                    // Read through the Media.Extension.Bridge.IMediaExtension interface, so the
                    // wrapped object must implement that interface too. If it does not, the cast
                    // throws InvalidCastException, which this catch does not convert.
                    return ((Media.Extension.Bridge.IMediaExtension)IVideoPlaybackExtensionInstance).FriendlyName;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
            // Written through the same interface cast as the getter.
            set
            {
                try
                {
                    ((Media.Extension.Bridge.IMediaExtension)IVideoPlaybackExtensionInstance).FriendlyName = value;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }
        /// <summary>
        /// Gets / sets the IsHostedRemotely.
        /// </summary>
        public virtual System.Boolean IsHostedRemotely
        {
            get
            {
                try
                {
                    // Reads through the same interface cast, so the same requirement applies.
                    return ((Media.Extension.Bridge.IMediaExtension)IVideoPlaybackExtensionInstance).IsHostedRemotely;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    ((Media.Extension.Bridge.IMediaExtension)IVideoPlaybackExtensionInstance).IsHostedRemotely = value;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }
        /// <summary>
        /// Gets IHostingContext.
        /// </summary>
        protected internal Media.Extension.Contract.IHostingContext IHostingContextInstance { get; protected set; }

        /// <summary>
        /// Gets / sets the HostingContext.
        /// </summary>
        public virtual Media.Extension.Contract.IHostingContext HostingContext
        {
            // Returns the value cached by the setter and never reads it back from the wrapped
            // object, so it stays null until the setter runs.
            get
            {
                return IHostingContextInstance;
            }
            // The wrapped object first receives a new Bridge.Contract.HostingContext wrapping
            // value, and value is cached only after that assignment succeeds. This setter has no
            // try, so an exception from the wrapped object propagates as thrown and leaves the
            // cache unchanged.
            set
            {
                ((Media.Extension.Bridge.IMediaExtension)IVideoPlaybackExtensionInstance).HostingContext = new Media.Extension.Bridge.Contract.HostingContext(value);
                IHostingContextInstance = value;
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instance">The instance.</param>
        public VideoPlaybackExtension(IVideoPlaybackExtension instance)
        {
            // Stores the object that every member forwards to. Nothing here checks it: a null
            // instance fails with NullReferenceException on first use, including the first event
            // subscription.
            IVideoPlaybackExtensionInstance = instance;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the Initialize(...).
        /// </summary>
        public bool Initialize(Media.Video.InitializationParameters initializationParameters)
        {
            try
            {
                // The parameters are converted to the bridge type with ToBridge before the call.
                var result_bridge = (IVideoPlaybackExtensionInstance.Initialize(initializationParameters.ToBridge()));
                // A false result from the wrapped object returns false, and any other result is
                // returned itself, so true comes back as true.
                return object.Equals(result_bridge, false) ? false : result_bridge;
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the GetBufferBoundaries().
        /// </summary>
        public List<Media.DateTimeRange> GetBufferBoundaries()
        {
            try
            {
                var result_bridge = (IVideoPlaybackExtensionInstance.GetBufferBoundaries());
                // A null list from the wrapped object is returned as null without conversion;
                // otherwise ToInternal builds a List of Media.DateTimeRange.
                return object.Equals(result_bridge, null) ? null : (result_bridge).ToInternal();
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the GetKeyFramesOnlyBufferBoundaries().
        /// </summary>
        public List<Media.DateTimeRange> GetKeyFramesOnlyBufferBoundaries()
        {
            try
            {
                var result_bridge = (IVideoPlaybackExtensionInstance.GetKeyFramesOnlyBufferBoundaries());
                // Same null pass-through and conversion as GetBufferBoundaries, applied to the
                // key-frame-only boundaries.
                return object.Equals(result_bridge, null) ? null : (result_bridge).ToInternal();
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the Pause(...).
        /// </summary>
        public void Pause(bool synchronized)
        {
            try
            {
                // The synchronized flag is passed through unchanged.
                IVideoPlaybackExtensionInstance.Pause(synchronized);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the ShowNextFrame(...).
        /// </summary>
        public void ShowNextFrame(bool synchronized)
        {
            try
            {
                // Forwarded as is; the flag reaches the wrapped object unchanged.
                IVideoPlaybackExtensionInstance.ShowNextFrame(synchronized);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the ShowPreviousFrame(...).
        /// </summary>
        public void ShowPreviousFrame(bool synchronized)
        {
            try
            {
                // Forwarded as is, with the same exception conversion as ShowNextFrame.
                IVideoPlaybackExtensionInstance.ShowPreviousFrame(synchronized);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the ReceiveFrameTime(...).
        /// </summary>
        public void ReceiveFrameTime(DateTime frameTime)
        {
            try
            {
                // A DateTime needs no conversion and is forwarded as received.
                IVideoPlaybackExtensionInstance.ReceiveFrameTime(frameTime);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the ResetSynchronization().
        /// </summary>
        public void ResetSynchronization()
        {
            try
            {
                // Forwarded with no arguments; only the exception type is changed.
                IVideoPlaybackExtensionInstance.ResetSynchronization();
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the Resume(...).
        /// </summary>
        public void Resume(bool synchronizedCommand)
        {
            try
            {
                // The synchronizedCommand flag is passed through unchanged.
                IVideoPlaybackExtensionInstance.Resume(synchronizedCommand);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the RewindFrom(...).
        /// </summary>
        public void RewindFrom(DateTime seekTime, bool synchronizedCommand)
        {
            try
            {
                // The seek time and flag both reach the wrapped object unchanged.
                IVideoPlaybackExtensionInstance.RewindFrom(seekTime, synchronizedCommand);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the RewindFromCurrentPosition(...).
        /// </summary>
        public void RewindFromCurrentPosition(bool synchronizedCommand)
        {
            try
            {
                // Forwarded unchanged.
                IVideoPlaybackExtensionInstance.RewindFromCurrentPosition(synchronizedCommand);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the Seek(...).
        /// </summary>
        public void Seek(DateTime seekTime, bool synchronizedCommand)
        {
            try
            {
                // The seek time is not checked here against the buffer boundaries; it goes
                // straight to the wrapped object.
                IVideoPlaybackExtensionInstance.Seek(seekTime, synchronizedCommand);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the Stop(...).
        /// </summary>
        public void Stop(bool synchronizedCommand)
        {
            try
            {
                // Forwarded unchanged.
                IVideoPlaybackExtensionInstance.Stop(synchronizedCommand);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the StopSynchronization().
        /// </summary>
        public void StopSynchronization()
        {
            try
            {
                // Forwarded with no arguments.
                IVideoPlaybackExtensionInstance.StopSynchronization();
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the Synchronize(...).
        /// </summary>
        public void Synchronize(DateTime time, bool forward)
        {
            try
            {
                // The time and the direction flag pass through unchanged.
                IVideoPlaybackExtensionInstance.Synchronize(time, forward);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the BeginGetPlaybackSequenceList(...).
        /// </summary>
        public IAsyncResult BeginGetPlaybackSequenceList(Media.DateTimeRange dateTimeRange, AsyncCallback callback, Object state)
        {
            try
            {
                // Only the range is converted to the bridge type. The callback and state go to the
                // wrapped object unchanged, so the callback receives whatever IAsyncResult the
                // wrapped object produces, and a null result is returned as null.
                var result_bridge = (IVideoPlaybackExtensionInstance.BeginGetPlaybackSequenceList(dateTimeRange.ToBridge(), callback, state));
                return object.Equals(result_bridge, null) ? null : result_bridge;
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the EndGetPlaybackSequenceList(...).
        /// </summary>
        public List<Media.DateTimeRange> EndGetPlaybackSequenceList(IAsyncResult asyncResult)
        {
            try
            {
                // asyncResult has to be the one returned by BeginGetPlaybackSequenceList, because
                // it is handed straight to the wrapped End method. The resulting list is converted
                // as in GetBufferBoundaries, and null stays null.
                var result_bridge = (IVideoPlaybackExtensionInstance.EndGetPlaybackSequenceList(asyncResult));
                return object.Equals(result_bridge, null) ? null : (result_bridge).ToInternal();
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the SwitchingToLive().
        /// </summary>
        public void SwitchingToLive()
        {
            try
            {
                // Forwarded with no arguments.
                IVideoPlaybackExtensionInstance.SwitchingToLive();
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the SetPlaySpeed(...).
        /// </summary>
        public void SetPlaySpeed(float playSpeed, bool synchronizedCommand)
        {
            try
            {
                // The speed is forwarded without any range check here.
                IVideoPlaybackExtensionInstance.SetPlaySpeed(playSpeed, synchronizedCommand);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the InitializeExtension().
        /// </summary>
        public void InitializeExtension()
        {
            // Routed through the Media.Extension.Bridge.IMediaExtension interface, like the other
            // IMediaExtension members of this class.
            try
            {
                ((Media.Extension.Bridge.IMediaExtension)IVideoPlaybackExtensionInstance).InitializeExtension();
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the ResetState().
        /// </summary>
        public void ResetState()
        {
            // Routed through the same interface cast.
            try
            {
                ((Media.Extension.Bridge.IMediaExtension)IVideoPlaybackExtensionInstance).ResetState();
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Gets the ReceiveCustomMessage(...).
        /// </summary>
        public void ReceiveCustomMessage(Media.Extension.Contract.CustomMessage message)
        {
            // The message is converted to the bridge type with ToBridge before it is forwarded.
            try
            {
                ((Media.Extension.Bridge.IMediaExtension)IVideoPlaybackExtensionInstance).ReceiveCustomMessage(message.ToBridge());
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }
        /// <summary>
        /// Finalizer.
        /// </summary>
        ~VideoPlaybackExtension()
        {
            // The finalizer runs only the Dispose(false) hook; it neither detaches the event
            // forwarders nor disposes the wrapped object.
            Dispose(false);
        }
        /// <summary>
        /// Gets the Dispose().
        /// </summary>
        public void Dispose()
        {
            // All five forwarders are detached whether or not a subscriber ever attached them, so
            // an attached forwarder stops calling into this wrapper before the wrapped object is
            // disposed.
            IVideoPlaybackExtensionInstance.InvalidSequenceList -= OnInvalidSequenceList;
            IVideoPlaybackExtensionInstance.PlayingModeChange -= OnPlayingModeChange;
            IVideoPlaybackExtensionInstance.BufferingProgress -= OnBufferingProgress;
            IVideoPlaybackExtensionInstance.MediaAvailableChange -= OnMediaAvailableChange;
            IVideoPlaybackExtensionInstance.PlaybackStateChange -= OnPlaybackStateChange;
            // The Dispose(true) hook runs while the wrapped object is still live, so an override
            // can still use it. The wrapped object is then disposed through an IDisposable cast,
            // which requires it to implement IDisposable.
            Dispose(true);
            ((IDisposable)IVideoPlaybackExtensionInstance).Dispose();
        }
        /// <summary>
        /// Gets the Dispose(...).
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion Methods
    }
}
