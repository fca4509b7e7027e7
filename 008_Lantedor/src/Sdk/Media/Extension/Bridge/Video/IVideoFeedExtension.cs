namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
    using System;
    using System.Drawing;
    using System.Windows.Controls;
    using System.Windows.Media;

    using Lantedor.Sdk.BridgeGenerator.Attributes;
    using Lantedor.Sdk.Media.Bridge;
    using Lantedor.Sdk.Media.Bridge.Contract;
    using Lantedor.Sdk.Media.Bridge.Video;
    using Lantedor.Sdk.Media.Extension.Bridge.Contract;
    using Lantedor.Sdk.Bridge;

    /// <summary>
    /// Wraps a bridge-side IVideoFeedExtension so it can be used as the internal
    /// IVideoFeedExtension. Events, properties and calls are forwarded with their data converted. A
    /// Lantedor.Sdk.SdkException from the wrapped instance is rethrown as a
    /// Lantedor.Sdk.Bridge.SdkException wrapping it; other exceptions pass through unchanged.
    /// </summary>
    [InterfaceWrapper(typeof(IVideoFeedExtension))]
    internal class VideoFeedExtension: Lantedor.Sdk.Media.Extension.Video.IVideoFeedExtension, IToInternalable<Lantedor.Sdk.Media.Extension.Video.IVideoFeedExtension>
    {
        private event EventHandler StartInternal;
        /// <summary>Raised when the hosted module starts.</summary>
        public event EventHandler Start
        {
            add
            {
                // The bridge event is subscribed only when the first local handler arrives, so the
                // bridge holds a single reference to OnStart regardless of the local handler
                // count. The other four events follow the same pattern.
                if (StartInternal == null)
                {
                    IVideoFeedExtensionInstance.Start += OnStart;
                }

                StartInternal += value;
            }

            remove
            {
                StartInternal -= value;

                // The bridge subscription ends once the last local handler is removed. After that,
                // bridge Start events are no longer received at all.
                if (StartInternal == null)
                {
                    IVideoFeedExtensionInstance.Start -= OnStart;
                }
            }
        }

        private event EventHandler<Lantedor.Sdk.Media.FrameDecodedEventArgs> FrameDecodeInternal;
        /// <summary>Raised when the hosted module has decoded a new frame.</summary>
        public event EventHandler<Lantedor.Sdk.Media.FrameDecodedEventArgs> FrameDecode
        {
            add
            {
                if (FrameDecodeInternal == null)
                {
                    IVideoFeedExtensionInstance.FrameDecode += OnFrameDecode;
                }

                FrameDecodeInternal += value;
            }

            remove
            {
                FrameDecodeInternal -= value;

                if (FrameDecodeInternal == null)
                {
                    IVideoFeedExtensionInstance.FrameDecode -= OnFrameDecode;
                }
            }
        }

        private event EventHandler<Lantedor.Sdk.Media.Video.FrameReceivedEventArgs> FrameRenderInternal;
        /// <summary>
        /// Raised after the hosted module has rendered a frame in the video UI.
        /// </summary>
        public event EventHandler<Lantedor.Sdk.Media.Video.FrameReceivedEventArgs> FrameRender
        {
            add
            {
                if (FrameRenderInternal == null)
                {
                    IVideoFeedExtensionInstance.FrameRender += OnFrameRender;
                }

                FrameRenderInternal += value;
            }

            remove
            {
                FrameRenderInternal -= value;

                if (FrameRenderInternal == null)
                {
                    IVideoFeedExtensionInstance.FrameRender -= OnFrameRender;
                }
            }
        }

        private event EventHandler<Lantedor.Sdk.Media.VideoDimensionRefreshedEventArgs> VideoDimensionRefreshedInternal;
        /// <summary>
        /// Raised when the hosted module has refreshed its video dimensions, either in low or high res.
        /// </summary>
        public event EventHandler<Lantedor.Sdk.Media.VideoDimensionRefreshedEventArgs> VideoDimensionRefreshed
        {
            add
            {
                if (VideoDimensionRefreshedInternal == null)
                {
                    IVideoFeedExtensionInstance.VideoDimensionRefreshed += OnVideoDimensionRefreshed;
                }

                VideoDimensionRefreshedInternal += value;
            }

            remove
            {
                VideoDimensionRefreshedInternal -= value;

                if (VideoDimensionRefreshedInternal == null)
                {
                    IVideoFeedExtensionInstance.VideoDimensionRefreshed -= OnVideoDimensionRefreshed;
                }
            }
        }

        private event EventHandler StopInternal;
        /// <summary>Raised when the hosted module stops.</summary>
        public event EventHandler Stop
        {
            add
            {
                if (StopInternal == null)
                {
                    IVideoFeedExtensionInstance.Stop += OnStop;
                }

                StopInternal += value;
            }

            remove
            {
                StopInternal -= value;

                if (StopInternal == null)
                {
                    IVideoFeedExtensionInstance.Stop -= OnStop;
                }
            }
        }

        private void OnStart(object sender, EventArgs e)
        {
            // The local copy keeps a concurrent removal between the check and the call from
            // invoking null.
            EventHandler handler = StartInternal;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void OnFrameDecode(object sender, global::Lantedor.Sdk.Media.Bridge.FrameDecodedEventArgs e)
        {
            EventHandler<Lantedor.Sdk.Media.FrameDecodedEventArgs> handler = FrameDecodeInternal;
            if (handler != null)
            {
                // The args are converted only when at least one handler is attached. The sender is
                // forwarded unchanged.
                handler(sender, e.ToInternal());
            }
        }

        private void OnFrameRender(object sender, global::Lantedor.Sdk.Media.Bridge.Video.FrameReceivedEventArgs e)
        {
            EventHandler<Lantedor.Sdk.Media.Video.FrameReceivedEventArgs> handler = FrameRenderInternal;
            if (handler != null)
            {
                handler(sender, e.ToInternal());
            }
        }

        private void OnVideoDimensionRefreshed(object sender, global::Lantedor.Sdk.Media.Bridge.VideoDimensionRefreshedEventArgs e)
        {
            EventHandler<Lantedor.Sdk.Media.VideoDimensionRefreshedEventArgs> handler = VideoDimensionRefreshedInternal;
            if (handler != null)
            {
                handler(sender, e.ToInternal());
            }
        }

        private void OnStop(object sender, EventArgs e)
        {
            EventHandler handler = StopInternal;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Gets the capabilities.
        /// </summary>
        public virtual Lantedor.Sdk.Media.Extension.Video.VideoFeedCapabilities VideoFeedCapabilities
        {
            get
            {
                try
                {
                    // The capabilities are converted again on every read; the wrapper keeps no
                    // cached copy.
                    return IVideoFeedExtensionInstance.VideoFeedCapabilities.ToInternal();
                }
                catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
            }
        }

        /// <summary>
        /// Gets the last rendered frame time.
        /// </summary>
        public virtual DateTime LastRenderedFrameTime
        {
            get
            {
                try
                {
                    return IVideoFeedExtensionInstance.LastRenderedFrameTime;
                }
                catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
            }
        }

        /// <summary>
        /// Gets or sets the view size in the rendering location.
        /// </summary>
        public virtual Lantedor.Sdk.Media.Video.MediaSize ViewSize
        {
            get
            {
                // A null size is returned as null without conversion. The property is read once
                // for this check and again for the conversion, and this first read is outside the
                // try block.
                if (IVideoFeedExtensionInstance.ViewSize == null)
                {
                    return null;
                }
                try
                {
                    return IVideoFeedExtensionInstance.ViewSize.ToInternal();
                }
                catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
            }

            set
            {
                // Null is passed to the bridge directly, skipping ToBridge and the exception
                // translation.
                if (value == null)
                {
                    IVideoFeedExtensionInstance.ViewSize = null;
                    return;
                }

                try
                {
                    IVideoFeedExtensionInstance.ViewSize = value.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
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
                    return IVideoFeedExtensionInstance.FriendlyName;
                }
                catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
            }

            set
            {
                try
                {
                    IVideoFeedExtensionInstance.FriendlyName = value;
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
                    return IVideoFeedExtensionInstance.IsHostedRemotely;
                }
                catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
            }

            set
            {
                try
                {
                    IVideoFeedExtensionInstance.IsHostedRemotely = value;
                }
                catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
            }
        }

        /// <summary>Initializes a new instance of the <see cref="VideoFeedExtension"/> class.</summary>
        /// <param name="instance">The instance.</param>
        public VideoFeedExtension(IVideoFeedExtension instance)
        {
            IVideoFeedExtensionInstance = instance;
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
                bool result = IVideoFeedExtensionInstance.Initialize(initializationParameters.ToBridge());
                if (Equals(result, false))
                {
                    return false;
                }

                return result;
            }
            catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
        }

        /// <summary>Sets the digital zoom.</summary>
        /// <param name="left">The left position, as a percent.</param>
        /// <param name="top">The top position, as percent.</param>
        /// <param name="width">The width, as percent.</param>
        /// <param name="height">The height, as percent.</param>
        public void SetDigitalZoom(int left, int top, int width, int height)
        {
            try
            {
                // The values are forwarded unchanged; the wrapper applies no range check to the
                // percents.
                IVideoFeedExtensionInstance.SetDigitalZoom(left, top, width, height);
            }
            catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
        }

        /// <summary>Clears the digital zoom.</summary>
        public void ClearDigitalZoom()
        {
            try
            {
                IVideoFeedExtensionInstance.ClearDigitalZoom();
            }
            catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
        }

        /// <summary>Saves the snapshot.</summary>
        /// <param name="parameters">The snapshot parameters.</param>
        /// <returns>
        /// The frame as a bitmap.
        /// </returns>
        public global::System.Drawing.Bitmap SaveSnapshot(Lantedor.Sdk.Media.Video.SnapshotParameters parameters)
        {
            try
            {
                // The Bitmap is returned exactly as received, with no copy or conversion, and null
                // passes through.
                global::System.Drawing.Bitmap result = IVideoFeedExtensionInstance.SaveSnapshot(parameters.ToBridge());
                if (Equals(result, null))
                {
                    return null;
                }

                return result;
            }
            catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
        }

        /// <summary>Starts the feed.</summary>
        public void StartFeed()
        {
            try
            {
                IVideoFeedExtensionInstance.StartFeed();
            }
            catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
        }

        /// <summary>Stops the feed.</summary>
        public void StopFeed()
        {
            try
            {
                IVideoFeedExtensionInstance.StopFeed();
            }
            catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
        }

        /// <summary>Unregisters the additional rendering surface.</summary>
        /// <param name="renderingSurface">The rendering surface.</param>
        public void UnregisterAdditionalRenderingSurface(Canvas renderingSurface)
        {
            try
            {
                // The WPF Canvas is the same type on both sides, so it is handed over without
                // conversion.
                IVideoFeedExtensionInstance.UnregisterAdditionalRenderingSurface(renderingSurface);
            }
            catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
        }

        /// <summary>Registers the additional rendering surface.</summary>
        /// <param name="renderingSurface">The rendering surface.</param>
        public void RegisterAdditionalRenderingSurface(Canvas renderingSurface)
        {
            try
            {
                // The same Canvas object is passed through, so registering and unregistering act
                // on the same reference.
                IVideoFeedExtensionInstance.RegisterAdditionalRenderingSurface(renderingSurface);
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
                IVideoFeedExtensionInstance.InitializeExtension();
            }
            catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
        }

        /// <summary>Resets the state. This is called after a new Sdk connection to clear everything from last session.</summary>
        public void ResetState()
        {
            try
            {
                IVideoFeedExtensionInstance.ResetState();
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
                IVideoFeedExtensionInstance.ReceiveCustomMessage(message.ToBridge());
            }
            catch (Lantedor.Sdk.SdkException e) { throw new Lantedor.Sdk.Bridge.SdkException(e); }
        }

        public Lantedor.Sdk.Media.Extension.Video.IVideoFeedExtension ToInternal()
        {
            return this;
        }

        /// <summary>Finalizer</summary>
        ~VideoFeedExtension()
        {
            // Only Dispose(false) runs here; the wrapped instance and its events are not touched.
            Dispose(false);
        }

        /// <summary>Detaches the event handlers and disposes of the resources referenced by this extension.</summary>
        public void Dispose()
        {
        //Detach event handler
        IVideoFeedExtensionInstance.Start -= OnStart;IVideoFeedExtensionInstance.FrameDecode -= OnFrameDecode;IVideoFeedExtensionInstance.FrameRender -= OnFrameRender;IVideoFeedExtensionInstance.VideoDimensionRefreshed -= OnVideoDimensionRefreshed;IVideoFeedExtensionInstance.Stop -= OnStop;
            // This runs after all five bridge handlers are detached, so no frame or state event is
            // forwarded during disposal. The wrapped instance is disposed last.
            Dispose(true);
            IVideoFeedExtensionInstance.Dispose();
        }

        /// <summary>Disposes of the resources referenced by this extension.</summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>Gets the native instance.</summary>
        protected internal IVideoFeedExtension IVideoFeedExtensionInstance { get; protected set; }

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
                // A new bridge HostingContext wraps the value on every set, and the getter returns
                // the original value. If this line throws, IHostingContextInstance is left
                // unchanged. There is no exception translation here.
                IVideoFeedExtensionInstance.HostingContext = new Lantedor.Sdk.Media.Extension.Bridge.Contract.HostingContext(value);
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

    internal static class IVideoFeedExtensionExtentions
    {
        /// <summary>Convert a Bridge dependent IVideoFeedExtension to an internal IVideoFeedExtension.</summary>
        internal static Lantedor.Sdk.Media.Extension.Video.IVideoFeedExtension ToInternal(this Bridge.Video.IVideoFeedExtension instance)
        {
            // Every call creates a new wrapper with its own event subscriptions.
            return new Bridge.Video.VideoFeedExtension(instance);
        }
        /// <summary>Convert an internal IVideoFeedExtension to a Bridge dependent IVideoFeedExtension.</summary>
        internal static Bridge.Video.IVideoFeedExtension ToBridge(this Lantedor.Sdk.Media.Extension.Video.IVideoFeedExtension instance)
        {
            // The cast throws InvalidCastException for any implementation other than
            // VideoFeedExtension or a subclass. The result is the wrapped bridge instance itself,
            // not a new object.
            return ((Bridge.Video.VideoFeedExtension)instance).IVideoFeedExtensionInstance;
        }
    }
}
