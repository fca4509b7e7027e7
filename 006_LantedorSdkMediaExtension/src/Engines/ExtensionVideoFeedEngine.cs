/*
 * Wraps a video feed extension in an engine that exposes its playback state, dimensions, view
 * size, digital zoom, extra rendering surfaces and snapshots. Each feature is gated by a Can check
 * on a feed capability. A missing capability yields a default value (DateTime.MinValue,
 * Size.Empty, null) or a silent no-op. AttachExtension subscribes to the extension's events and
 * DetachExtension unsubscribes, both under the same capability checks. Every handler re-queues
 * itself onto EventDispatcher when called from another thread, so IsPlaying, RenderingDimension
 * and StreamDimension are written, and the engine's own events raised, on the dispatcher thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Media;
using Lantedor.Media.Enums;
using Lantedor.Media.Video;
using Lantedor.Sdk.Media.Extension.Video;
using VideoFeedCapabilities = Lantedor.Media.Video.VideoFeedCapabilities;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    using PlayerState = Lantedor.Media.Enums.PlayerState;
    using DecodedFrameFormat = Lantedor.Media.Video.DecodedFrameFormat;

    /// <summary>
    /// Extension, Can, EventDispatcher and ReadExtensionsParameters are not declared in this class;
    /// the generic argument fixes Extension as an IVideoFeedExtension.
    /// </summary>
    internal sealed class ExtensionVideoFeedEngine : ExtensionVideoEngineBase<IVideoFeedExtension>
    {
        /// <summary>
        /// Happens when a frame is decoded.
        /// </summary>
        public event EventHandler<Lantedor.Media.Video.FrameDecodedEventArgs> FrameDecoded;

        /// <summary>
        /// Happens when a frame is received.
        /// </summary>
        public event EventHandler<Lantedor.Media.Video.FrameReceivedEventArgs> FrameReceived;

        /// <summary>
        /// Happens when the player starts.
        /// </summary>
        public event EventHandler Started;

        /// <summary>
        /// Happens when the player stops.
        /// </summary>
        public event EventHandler Stopped;

        /// <summary>
        /// Happens when the video dimension is refreshed for the video reader.
        /// </summary>
        public event EventHandler<Lantedor.Media.Video.VideoDimensionRefreshedEventArgs> VideoDimensionRefreshed;


        /// <summary>
        /// Returns true is the video is playing.
        /// </summary>
        public bool IsPlaying { get; private set; }

        /// <summary>
        /// Returns the DateTime of the last rendered frame.
        /// </summary>
        public DateTime LastRenderedFrameTime
        {
            get
            {
                // Without FrameRender the extension is not queried, and DateTime.MinValue stands
                // for no known render time.
                if (Can(VideoFeedCapabilities.FrameRender))
                {
                    return Extension.LastRenderedFrameTime;
                }

                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Returns the rendering dimension.
        /// </summary>
        public Size RenderingDimension { get; private set; }

        /// <summary>
        /// Returns the player state.
        /// </summary>
        public PlayerState State
        {
            get
            {
                // Only two states are reported, and they follow IsPlaying alone, which only
                // OnVideoStarted and OnVideoStopped change.
                if (this.IsPlaying)
                {
                    return PlayerState.Started;
                }

                return PlayerState.Stopped;
            }
        }

        /// <summary>
        /// Returns the stream dimension.
        /// </summary>
        public Size StreamDimension { get; private set; }

        /// <summary>
        /// Gets or sets the view size.
        /// </summary>
        public Size ViewSize
        {
            get
            {
                // Size.Empty is returned when the extension lacks FrameSizeAccess.
                if (Can(VideoFeedCapabilities.FrameSizeAccess))
                {
                    return Extension.ViewSize.GetSize();
                }

                return Size.Empty;
            }
            set
            {
                // Without FrameSizeAccess the assigned value is dropped, so a following get
                // returns Size.Empty rather than what was set.
                if (Can(VideoFeedCapabilities.FrameSizeAccess))
                {
                    // The size is wrapped in the SDK MediaSize here and unwrapped with GetSize in
                    // the getter.
                    Extension.ViewSize = new Sdk.Media.Video.MediaSize(value);
                }
            }
        }


        public ExtensionVideoFeedEngine(IVideoFeedExtension extension, ExtensionSession session, VideoExtensionCapabilitySet capabilitySet)
            : base(extension, session, capabilitySet)
        { }

        /// <summary>
        /// Nothing of its own to free; the extension's events are unsubscribed in DetachExtension.
        /// </summary>
        protected override void OnDispose()
        { }


        private void OnFrameDecoded(object sender, FrameDecodedEventArgs frameDecodedEventArgs)
        {
            // Off the dispatcher thread, the handler queues a call to itself with the same
            // arguments and returns. The body below then runs once, on the dispatcher, after the
            // extension's raise has returned.
            if (!EventDispatcher.CheckAccess())
            {
                EventDispatcher.BeginInvoke(new Action(() => OnFrameDecoded(sender, frameDecodedEventArgs)));
                return;
            }

            DateTime frameTime = frameDecodedEventArgs.FrameTime;
            // Converts the SDK frame format enum to the internal DecodedFrameFormat.
            DecodedFrameFormat decodedFrameFormat = EnumerationConverter<Lantedor.Media.Video.DecodedFrameFormat>.ConvertToInternal(frameDecodedEventArgs.DecodedFrameContent.Format);
            bool isKeyFrame = frameDecodedEventArgs.IsKeyFrame;
            // The last two constructor arguments are null, so only the frame time, format and
            // key-frame flag carry over from the extension's arguments.
            var eventArgs = new Lantedor.Media.Video.FrameDecodedEventArgs(frameTime, decodedFrameFormat, isKeyFrame, null, null);
            // Copying the delegate to a local first keeps a concurrent unsubscribe from nulling it
            // between the check and the call.
            var handler = FrameDecoded;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        /// <summary>
        /// Attached to the extension's FrameRender event, yet it raises this engine's FrameReceived
        /// with the arguments converted by ToInternal.
        /// </summary>
        private void OnFrameRendered(object sender, Sdk.Media.Video.FrameReceivedEventArgs frameReceivedEventArgs)
        {
            if (!EventDispatcher.CheckAccess())
            {
                EventDispatcher.BeginInvoke(new Action(() => OnFrameRendered(sender, frameReceivedEventArgs)));
                return;
            }

            var handler = FrameReceived;
            if (handler != null)
            {
                handler(this, frameReceivedEventArgs.ToInternal());
            }
        }

        private void OnVideoDimensionRefreshed(object sender, VideoDimensionRefreshedEventArgs videoDimensionRefreshedEventArgs)
        {
            if (!EventDispatcher.CheckAccess())
            {
                EventDispatcher.BeginInvoke(new Action(() => OnVideoDimensionRefreshed(sender, videoDimensionRefreshedEventArgs)));
                return;
            }

            // Both sizes are stored before raising, so handlers reading the engine's properties
            // already see the new values. The arguments are rebuilt in (stream, rendering) order.
            RenderingDimension = videoDimensionRefreshedEventArgs.RenderingDimension;
            StreamDimension = videoDimensionRefreshedEventArgs.Dimension;

            var handler = VideoDimensionRefreshed;
            if (handler != null)
            {
                handler(this, new Lantedor.Media.Video.VideoDimensionRefreshedEventArgs(StreamDimension, RenderingDimension));
            }
        }

        private void OnVideoStarted(object sender, EventArgs e)
        {
            if (!EventDispatcher.CheckAccess())
            {
                EventDispatcher.BeginInvoke(new Action(() => OnVideoStarted(sender, e)));
                return;
            }

            // IsPlaying is set before Started fires, so a handler reading State gets Started.
            IsPlaying = true;

            var handler = Started;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnVideoStopped(object sender, EventArgs e)
        {
            if (!EventDispatcher.CheckAccess())
            {
                EventDispatcher.BeginInvoke(new Action(() => OnVideoStopped(sender, e)));
                return;
            }

            // IsPlaying is cleared before Stopped fires, so a handler reading State gets Stopped.
            IsPlaying = false;

            var handler = Stopped;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public override void AttachExtension()
        {
            // Only events the extension declares it can raise are subscribed. A feed without Start
            // or Stop gets those events synthesized in PlayLive and Stop instead.
            if (Can(VideoFeedCapabilities.Start))
            {
                Extension.Start += OnVideoStarted;
            }

            if (Can(VideoFeedCapabilities.Stop))
            {
                Extension.Stop += OnVideoStopped;
            }

            if (Can(VideoFeedCapabilities.FrameRender))
            {
                Extension.FrameRender += OnFrameRendered;
            }

            if (Can(VideoFeedCapabilities.FrameDecode))
            {
                Extension.FrameDecode += OnFrameDecoded;
            }

            if (Can(VideoFeedCapabilities.DimensionRefresh))
            {
                Extension.VideoDimensionRefreshed += OnVideoDimensionRefreshed;
            }

            // The base attach runs after this class has added its handlers.
            base.AttachExtension();
        }

        public void ClearViewWindow()
        {
            // Zoom clearing and setting share the SetDigitalZoom capability; without it both are
            // no-ops.
            if (!Can(VideoFeedCapabilities.SetDigitalZoom))
            {
                return;
            }

            Extension.ClearDigitalZoom();
        }

        public override void DetachExtension()
        {
            // These checks mirror AttachExtension so that each handler added there is removed
            // here.
            if (Can(VideoFeedCapabilities.Start))
            {
                Extension.Start -= OnVideoStarted;
            }

            if (Can(VideoFeedCapabilities.Stop))
            {
                Extension.Stop -= OnVideoStopped;
            }

            if (Can(VideoFeedCapabilities.FrameRender))
            {
                Extension.FrameRender -= OnFrameRendered;
            }

            if (Can(VideoFeedCapabilities.FrameDecode))
            {
                Extension.FrameDecode -= OnFrameDecoded;
            }

            if (Can(VideoFeedCapabilities.DimensionRefresh))
            {
                Extension.VideoDimensionRefreshed -= OnVideoDimensionRefreshed;
            }

            base.DetachExtension();
        }

        public bool Initialize(IMediaPlayerConfiguration configuration)
        {
            // The configuration is turned into extension parameters by ReadExtensionsParameters,
            // and the extension's own success flag is returned.
            var parameters = new Sdk.Media.Video.InitializationParameters(ReadExtensionsParameters(configuration));
            return Extension.Initialize(parameters);
        }

        public void PlayLive()
        {
            // With no extension, PlayLive does nothing and Started is not raised.
            if (Extension == null)
            {
                return;
            }

            Extension.StartFeed();

            // Example: for a feed lacking Start, StartFeed runs, then OnVideoStarted is called
            // directly with a null sender. IsPlaying becomes true and Started still fires with
            // this engine as sender.
            if (!Can(VideoFeedCapabilities.Start))
            {
                OnVideoStarted(null, EventArgs.Empty);
            }
        }

        public void RegisterAdditionalRenderingSurface(Canvas renderingSurface)
        {
            // Additional surfaces are gated on FrameDecode, not FrameRender.
            if (!Can(VideoFeedCapabilities.FrameDecode))
            {
                return;
            }

            Extension.RegisterAdditionalRenderingSurface(renderingSurface);
        }

        public void SetViewWindow(int left, int top, int width, int height)
        {
            if (!Can(VideoFeedCapabilities.SetDigitalZoom))
            {
                return;
            }

            // The rectangle is forwarded unchanged, with no bounds checking here.
            Extension.SetDigitalZoom(left, top, width, height);
        }

        public System.Drawing.Bitmap SnapShot(int width, int height, bool writeDateTime, string additionnalData)
        {
            // Size-based snapshot: additionnalData becomes the AdditionalText of the public
            // parameters before conversion.
            return SnapShot(new Lantedor.Media.Video.SnapshotParameters(width, height) { WriteDateTime = writeDateTime, AdditionalText = additionnalData });
        }

        public System.Drawing.Bitmap SnapShot(bool applyZoomToSnapShot, bool writeDateTime, string additionnalData)
        {
            // Zoom-based snapshot: the flag says whether the current digital zoom is applied to
            // the image.
            return SnapShot(new Lantedor.Media.Video.SnapshotParameters(applyZoomToSnapShot) { WriteDateTime = writeDateTime, AdditionalText = additionnalData });
        }

        public System.Drawing.Bitmap SnapShot()
        {
            // Snapshot with default parameters.
            return SnapShot(new Lantedor.Media.Video.SnapshotParameters());
        }

        public void Stop()
        {
            if (Extension == null)
            {
                return;
            }

            Extension.StopFeed();

            // As in PlayLive, when the feed cannot raise Stop, OnVideoStopped is called after
            // StopFeed so IsPlaying and Stopped still change.
            if (!Can(VideoFeedCapabilities.Stop))
            {
                OnVideoStopped(null, EventArgs.Empty);
            }
        }

        public void UnregisterAdditionalRenderingSurface(Canvas renderingSurface)
        {
            if (!Can(VideoFeedCapabilities.FrameDecode))
            {
                return;
            }

            Extension.UnregisterAdditionalRenderingSurface(renderingSurface);
        }

        private System.Drawing.Bitmap SnapShot(Lantedor.Media.Video.SnapshotParameters parameters)
        {
            // All public SnapShot overloads end here and return null when the feed lacks
            // SnapshotProduction, so callers must allow for null.
            if (!Can(VideoFeedCapabilities.SnapshotProduction))
            {
                return null;
            }

            // Public snapshot parameters are translated to the SDK type before the extension
            // produces the bitmap.
            Sdk.Media.Video.SnapshotParameters convertedParameters = Sdk.Media.Video.SnapshotParameters.Create(parameters);
            return Extension.SaveSnapshot(convertedParameters);
        }
    }
}
