/*
 * Builds one video player engine from the session's extensions that share the video extension's
 * friendly name. The constructor looks up the playback, metadata, motion detection, PTZ, feed and
 * ActiveX extensions and fills the shared CapabilitySet from the capabilities they report. Every
 * extension except playback is wrapped in a sub-engine. Lifecycle calls (dispatcher, attach,
 * reset, dispose) go to each sub-engine that exists. Player calls go to the part that serves them,
 * and playback calls are also checked against the capability set. Feed events are raised again as
 * this engine's Started and Stopped, and a missing extension makes its calls do nothing or return
 * defaults.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using Lantedor.Media;
using Lantedor.Media.Engines.Player;
using Lantedor.Sdk.Media.Extension.Video;
using Lantedor.Synergis.Common.Enumerations;

using MediaVideo = Lantedor.Media.Video;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    using PlayerState = Lantedor.Media.Enums.PlayerState;

    /// <summary>
    /// Video player engine over a video extension. The session's other video extensions (feed, playback,
    /// metadata, motion detection, PTZ, ActiveX control) each get a sub-engine sharing one capability set, which
    /// their reported capabilities fill; each call is handed to the sub-engine or extension that serves it.
    /// </summary>
    internal sealed class ExtensionVideoPlayerEngine : ExtensionVideoEngineBase<IVideoExtension>, IVideoPlayerEngine
    {
        /// <summary>
        /// Called directly rather than through a sub-engine; null when the session has no playback
        /// extension under this name.
        /// </summary>
        private readonly IVideoPlaybackExtension m_playback;
        /// <summary>
        /// Kept because Initialize initializes this extension directly, while m_metadata serves the
        /// other metadata calls.
        /// </summary>
        private readonly IVideoMetadataExtension m_metadataExtension;
        private readonly ExtensionVideoFeedEngine m_feed;
        private readonly ExtensionVideoMetadataEngine m_metadata;
        private readonly ExtensionVideoMotionDetectionEngine m_motionDetection;
        private readonly ExtensionVideoPtzEngine m_ptz;
        private readonly ExtensionVideoActiveXEngine m_activeX;

        public event EventHandler Started;

        public event EventHandler Stopped;

        public ExtensionVideoPlayerEngine(IVideoExtension extension, ExtensionSession session)
            : base(extension, session, new VideoExtensionCapabilitySet())
        {
            string friendlyName = extension.FriendlyName;
            // The `as` cast yields null when the session has no such extension or it has another
            // type.
            m_playback = session.Get(typeof(IVideoPlaybackExtension), friendlyName) as IVideoPlaybackExtension;
            if (m_playback != null)
            {
                // Capabilities are converted to the internal enumeration before they join the
                // shared set that CanPlayback checks.
                CapabilitySet.FillInExtensionCapabilities(EnumerationConverter<MediaVideo.VideoPlaybackCapabilities>.ConvertToInternal(m_playback.VideoPlaybackCapabilities));
            }

            m_metadataExtension = session.Get(typeof(IVideoMetadataExtension), friendlyName) as IVideoMetadataExtension;
            if (m_metadataExtension != null)
            {
                CapabilitySet.FillInExtensionCapabilities(EnumerationConverter<MediaVideo.VideoMetadataCapabilities>.ConvertToInternal(m_metadataExtension.VideoMetadataCapabilities));
                // Created only together with m_metadataExtension, so both are null or both are
                // set.
                m_metadata = new ExtensionVideoMetadataEngine(m_metadataExtension, session, CapabilitySet);
            }

            var motionDetection = session.Get(typeof(IMotionDetectionExtension), friendlyName) as IMotionDetectionExtension;
            if (motionDetection != null)
            {
                // The sub-engine receives the same CapabilitySet instance as this engine.
                m_motionDetection = new ExtensionVideoMotionDetectionEngine(motionDetection, session, CapabilitySet);
            }

            var ptz = session.Get(typeof(IPtzExtension), friendlyName) as IPtzExtension;
            if (ptz != null)
            {
                m_ptz = new ExtensionVideoPtzEngine(ptz, session, CapabilitySet);
            }

            // The feed and ActiveX interfaces carry WPF types; they are only touched when the contract declares them.
            if (Declares(session, typeof(IVideoFeedExtension)))
            {
                // CreateFeedEngine adds the feed's capabilities to the shared set before building
                // the sub-engine.
                m_feed = CreateFeedEngine(session, friendlyName);
            }

            if (Declares(session, typeof(IActiveXControlExtension)))
            {
                m_activeX = CreateActiveXEngine(session, friendlyName);
            }
        }

        #region Properties

        /// <summary>
        /// Only the feed reports a player state; without a feed the engine is always Stopped.
        /// </summary>
        public PlayerState State
        {
            get { return m_feed != null ? m_feed.State : PlayerState.Stopped; }
        }

        public double BitRate
        {
            // 0 when there is no metadata extension; FrameRate below follows the same rule.
            get { return m_metadata != null ? m_metadata.BitRate : 0; }
        }

        public double FrameRate
        {
            get { return m_metadata != null ? m_metadata.FrameRate : 0; }
        }

        public bool IsMotionDetectionEnabled
        {
            // Reads false without a motion detection extension, and the setter is then ignored.
            get { return m_motionDetection != null && m_motionDetection.IsMotionDetectionEnabled; }
            set
            {
                if (m_motionDetection != null)
                {
                    m_motionDetection.IsMotionDetectionEnabled = value;
                }
            }
        }

        #endregion

        #region Engine life

        public override void InitializeEngine()
        {
            // The dispatcher of the calling thread is captured, so this must run on the thread
            // that should receive events.
            SetEventDispatcher(Dispatcher.CurrentDispatcher);
            AttachExtension();
        }

        public override void SetEventDispatcher(Dispatcher dispatcher)
        {
            base.SetEventDispatcher(dispatcher);
            // Sub-engines receive the same dispatcher as this engine.
            ForEachSubEngine(engine => engine.SetEventDispatcher(dispatcher));
        }

        public override void AttachExtension()
        {
            Extension.ErrorOccured += OnErrorOccured;
            Extension.Reinitialize += OnReinitialize;
            // Sub-engines subscribe to their own extensions; the feed is also subscribed so that
            // its events are raised again here.
            ForEachSubEngine(engine => engine.AttachExtension());
            if (m_feed != null)
            {
                AttachFeed();
            }
        }

        public override void DetachExtension()
        {
            // Unlike AttachExtension, only this engine's two handlers are removed.
            Extension.ErrorOccured -= OnErrorOccured;
            Extension.Reinitialize -= OnReinitialize;
        }

        public override void ResetExtensionState()
        {
            base.ResetExtensionState();
            ForEachSubEngine(engine => engine.ResetExtensionState());
        }

        protected override void OnDispose()
        {
            // Each sub-engine that exists is disposed; the playback extension has no sub-engine
            // and is not disposed here.
            if (m_metadata != null)
            {
                m_metadata.Dispose();
            }

            if (m_motionDetection != null)
            {
                m_motionDetection.Dispose();
            }

            if (m_ptz != null)
            {
                m_ptz.Dispose();
            }

            if (m_feed != null || m_activeX != null)
            {
                DisposeWpfSubEngines();
            }
        }

        #endregion

        #region IVideoPlayerEngine

        public void Initialize(IMediaPlayerConfiguration configuration)
        {
            if (Extension == null)
            {
                return;
            }

            // One parameters object built from the configuration is shared by the main, playback
            // and metadata extensions.
            var parameters = new Sdk.Media.Video.InitializationParameters(ReadExtensionsParameters(configuration));
            if (!Extension.Initialize(parameters))
            {
                // A refusal is only logged; the other extensions are still initialized.
                Logger.TraceWarning("The video extension {0} refused its initialization parameters.", Extension.FriendlyName);
            }

            if (m_playback != null)
            {
                m_playback.Initialize(parameters);
            }

            if (m_metadata != null)
            {
                // The test is on the sub-engine, but the call goes to the metadata extension; both
                // exist together.
                m_metadataExtension.Initialize(parameters);
            }

            if (m_feed != null)
            {
                // The feed and ActiveX sub-engines receive the raw configuration rather than the
                // converted parameters.
                InitializeFeed(configuration);
            }

            if (m_activeX != null)
            {
                m_activeX.Initialize(configuration);
            }
        }

        public void PlayLive()
        {
            // Switching to live and starting the feed are independent: either can happen without
            // the other.
            if (CanPlayback(MediaVideo.VideoPlaybackCapabilities.SwitchToLive))
            {
                m_playback.SwitchingToLive();
            }

            if (m_feed != null)
            {
                PlayFeed();
            }
        }

        public void Stop()
        {
            // Without the capability or a playback extension, Stop reaches only the feed.
            if (CanPlayback(MediaVideo.VideoPlaybackCapabilities.Stop))
            {
                m_playback.Stop(false);
            }

            if (m_feed != null)
            {
                StopFeed();
            }
        }

        #endregion

        #region Playback, PTZ

        public void Pause()
        {
            // Pause, Resume and Seek are silently ignored unless playback exists and the
            // capability was reported.
            if (CanPlayback(MediaVideo.VideoPlaybackCapabilities.Pause))
            {
                m_playback.Pause(false);
            }
        }

        public void Resume()
        {
            if (CanPlayback(MediaVideo.VideoPlaybackCapabilities.Play))
            {
                m_playback.Resume(false);
            }
        }

        public void Seek(DateTime seekTime)
        {
            if (CanPlayback(MediaVideo.VideoPlaybackCapabilities.Seek))
            {
                m_playback.Seek(seekTime, false);
            }
        }

        public void ControlPtz(PtzCommandType commandType, int arg1, int arg2)
        {
            // PTZ commands are dropped when there is no PTZ extension.
            if (m_ptz != null)
            {
                m_ptz.ControlPtz(commandType, arg1, arg2);
            }
        }

        private bool CanPlayback(MediaVideo.VideoPlaybackCapabilities capability)
        {
            // The null check also guards the callers, which dereference m_playback once this
            // returns true.
            return m_playback != null && Can(capability);
        }

        #endregion

        #region Feed and ActiveX (WPF types)

        private ExtensionVideoFeedEngine CreateFeedEngine(ExtensionSession session, string friendlyName)
        {
            // A direct cast is used here; Declares has already confirmed the contract.
            var feed = (IVideoFeedExtension)session.Get(typeof(IVideoFeedExtension), friendlyName);
            CapabilitySet.FillInExtensionCapabilities(EnumerationConverter<MediaVideo.VideoFeedCapabilities>.ConvertToInternal(feed.VideoFeedCapabilities));
            return new ExtensionVideoFeedEngine(feed, session, CapabilitySet);
        }

        private ExtensionVideoActiveXEngine CreateActiveXEngine(ExtensionSession session, string friendlyName)
        {
            var activeX = (IActiveXControlExtension)session.Get(typeof(IActiveXControlExtension), friendlyName);
            // The ActiveX extension adds no capabilities of its own, unlike the feed.
            return new ExtensionVideoActiveXEngine(activeX, session, CapabilitySet);
        }

        private void AttachFeed()
        {
            m_feed.Started += OnFeedStarted;
            m_feed.Stopped += OnFeedStopped;
        }

        private void InitializeFeed(IMediaPlayerConfiguration configuration)
        {
            m_feed.Initialize(configuration);
        }

        private void PlayFeed()
        {
            m_feed.PlayLive();
        }

        private void StopFeed()
        {
            m_feed.Stop();
        }

        public System.Drawing.Bitmap SnapShot()
        {
            // Returns null when there is no feed.
            return m_feed != null ? m_feed.SnapShot() : null;
        }

        public void SetViewWindow(int left, int top, int width, int height)
        {
            if (m_feed != null)
            {
                m_feed.SetViewWindow(left, top, width, height);
            }
        }

        public void ClearViewWindow()
        {
            if (m_feed != null)
            {
                m_feed.ClearViewWindow();
            }
        }

        private void DisposeWpfSubEngines()
        {
            if (m_feed != null)
            {
                m_feed.Dispose();
            }

            if (m_activeX != null)
            {
                m_activeX.Dispose();
            }
        }

        private void OnFeedStarted(object sender, EventArgs e)
        {
            // The feed's events are raised with this engine as the sender and the feed's
            // arguments.
            var handler = Started;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnFeedStopped(object sender, EventArgs e)
        {
            var handler = Stopped;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        private void ForEachSubEngine(Action<IExtensionEngine> action)
        {
            // Order is metadata, motion detection, PTZ, then feed and ActiveX; missing sub-engines
            // are skipped.
            foreach (IExtensionEngine engine in new IExtensionEngine[] { m_metadata, m_motionDetection, m_ptz })
            {
                if (engine != null)
                {
                    action(engine);
                }
            }

            // WPF-typed sub-engines are handled in a separate method, reached only when one of
            // them exists.
            if (m_feed != null || m_activeX != null)
            {
                ForEachWpfSubEngine(action);
            }
        }

        private void ForEachWpfSubEngine(Action<IExtensionEngine> action)
        {
            if (m_feed != null)
            {
                action(m_feed);
            }

            if (m_activeX != null)
            {
                action(m_activeX);
            }
        }

        private void OnErrorOccured(object sender, Sdk.Media.Video.ErrorEventArgs e)
        {
            // Errors are only logged; engine state does not change.
            Logger.TraceWarning("The video extension {0} reported an error.", Extension != null ? Extension.FriendlyName : string.Empty);
        }

        private void OnReinitialize(object sender, EventArgs e)
        {
            // The request is only logged; nothing is initialized again.
            Logger.TraceDebug("The video extension {0} asks to be initialized again.", Extension != null ? Extension.FriendlyName : string.Empty);
        }

        private static bool Declares(ExtensionSession session, Type extensionType)
        {
            // Matches on the exact interface type among the session's contracts, without touching
            // the extension itself.
            return session.GetSessionContracts().Any(c => c.InterfaceType == extensionType);
        }
    }
}
