// Stand-in (renderer): the internal media SDK's player control. It plays like the stand-in video source (frames made
// on a timer from the camera the engine knows) and reports each frame as rendered; there is no view here, so
// InitializeComponent, the view window and overlays only keep their values, and a snapshot draws the current frame.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.NetworkInformation;

namespace Lantedor.Sdk.Media
{
    /// <summary>
    /// Plays frames through its base class and counts each one OnFrame receives, raising
    /// FrameRendered with that frame's time. PreInitialize stores an engine and streaming type,
    /// which the one-argument Initialize later requires and reuses. PrepareNextVideoInSequence
    /// stores a camera, and SwitchToNextVideoInSequence stops, initializes with it, clears it and
    /// plays live. The PlaySpeed property turns the enum into the base class's numeric factor and
    /// keeps the sign, so reverse play stays reverse: for example, SpeedQuarterX while rewinding
    /// sets -0.25. SnapShot redraws the frame for the current count at the size asked and writes
    /// the frame time and extra text on it when asked. The view window, overlay and
    /// InitializeComponent only keep values or do nothing.
    /// </summary>
    public class MediaPlayer : VideoSourceFilterBase
    {
        static readonly string DefaultCacheRoot = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "MediaPlayerCache");
        IEngine m_defaultEngine;
        StreamingType m_streamingType;
        Tuple<IEngine, Guid, Guid, StreamingType, PhysicalAddress> m_next;
        long m_frames;
        OverlayType m_overlay;

        public static string CacheRootLocation { get; set; } = DefaultCacheRoot;
        public static long MaximumCacheSize { get; set; }
        public static TimeSpan PlayOutBufferCache { get; set; }

        public static void CleanUpStaticResources()
        {
            CacheRootLocation = DefaultCacheRoot;
            MaximumCacheSize = 0;
            PlayOutBufferCache = TimeSpan.Zero;
        }

        public event EventHandler<FrameRenderedEventArgs> FrameRendered;
        public event EventHandler LivePlaybackModeToggled;
        public event EventHandler NetworkTransportChanged;
        public event EventHandler PlaybackSequenceListRetrieved;
        public event EventHandler PlayOutBufferCacheNotBigEnough;
        public event EventHandler PlayOutBufferCacheOverflow;
        public event EventHandler SwitchedFromLiveCacheToPlaybackCache;

        public EventCapabilities EventCapabilities
        {
            get { return EventCapabilities.Started | EventCapabilities.Stopped | EventCapabilities.UnhandledException; }
        }

        public FeatureCapabilities FeatureCapabilities
        {
            get
            {
                return FeatureCapabilities.PlayNextFramePlaybackCommand | FeatureCapabilities.PlayPreviousFramePlaybackCommand | FeatureCapabilities.SnapshotCommand
                    | FeatureCapabilities.LoopPlaybackCommands | FeatureCapabilities.SetPlaySpeedPlaybackCommand | FeatureCapabilities.PausePlaybackCommand
                    | FeatureCapabilities.RewindPlaybackCommand | FeatureCapabilities.SeekAndRewindPlaybackCommand | FeatureCapabilities.PlayCommand
                    | FeatureCapabilities.StopCommand | FeatureCapabilities.SeekPlaybackCommand | FeatureCapabilities.SwitchToLiveCommand
                    | FeatureCapabilities.Synchronizable | FeatureCapabilities.SmoothReversePlayback;
            }
        }

        public StatisticsCapabilities StatisticsCapabilities
        {
            get { return StatisticsCapabilities.StartedSince | StatisticsCapabilities.Dimension | StatisticsCapabilities.FrameRate | StatisticsCapabilities.ViewSize; }
        }

        public bool FillRenderedVideoContainer { get; set; }
        public bool IsAudioEnabled { get; set; }
        public NetworkTransport NetworkTransport { get { return NetworkTransport.UnicastTcp; } }
        public System.Windows.Size ViewSize { get; set; }
        public System.Windows.Size StreamDimension { get { return Dimension; } }
        public System.Windows.Size RenderingDimension { get { return ViewSize.IsEmpty || ViewSize == default(System.Windows.Size) ? Dimension : ViewSize; } }

        /// <summary>The speed as the SDK names it (the base class keeps it as a factor).</summary>
        public new PlaySpeed PlaySpeed
        {
            get
            {
                float factor = Math.Abs(base.PlaySpeed);
                if (factor >= 1) return (PlaySpeed)(int)Math.Round(factor);
                if (factor >= 0.5) return PlaySpeed.SpeedHalfX;
                if (factor >= 1 / 3f) return PlaySpeed.SpeedThirdX;
                return factor >= 0.25 ? PlaySpeed.SpeedQuarterX : PlaySpeed.SpeedOneEigthX;
            }
            set
            {
                float factor;
                switch (value)
                {
                    case PlaySpeed.SpeedHalfX: factor = 0.5f; break;
                    case PlaySpeed.SpeedThirdX: factor = 1 / 3f; break;
                    case PlaySpeed.SpeedQuarterX: factor = 0.25f; break;
                    case PlaySpeed.SpeedOneEigthX: factor = 0.125f; break;
                    default: factor = (int)value; break;
                }
                base.PlaySpeed = base.PlaySpeed < 0 ? -factor : factor;
            }
        }

        public MediaPlayer()
        {
            PlaybackSequenceListRetreived += (sender, e) => Raise(PlaybackSequenceListRetrieved, e);
        }

        public void InitializeComponent()
        {
        }

        public void PreInitialize(IEngine sdkEngine)
        {
            PreInitialize(sdkEngine, StreamingType.Live);
        }

        public void PreInitialize(IEngine sdkEngine, StreamingType streamingType)
        {
            if (sdkEngine == null) throw new SdkException("No engine to pre-initialize the player with.");
            m_defaultEngine = sdkEngine;
            m_streamingType = streamingType;
        }

        public void PreInitialize(IEngine sdkEngine, StreamingType streamingType, Guid clientSubnet)
        {
            PreInitialize(sdkEngine, streamingType);
        }

        public void PreInitialize(IEngine sdkEngine, StreamingType streamingType, Guid clientSubnet, PhysicalAddress networkAdapterBinding)
        {
            PreInitialize(sdkEngine, streamingType);
        }

        /// <summary>Uses the engine given to PreInitialize.</summary>
        public void Initialize(Guid cameraGuid)
        {
            if (m_defaultEngine == null) throw new SdkException("PreInitialize the player with an engine first.");
            Initialize(m_defaultEngine, cameraGuid, m_streamingType);
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid, StreamingType streamingType)
        {
            Initialize(sdkEngine, cameraGuid, Guid.Empty, streamingType, PhysicalAddress.None);
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid, StreamingType streamingType, Guid clientSubnet)
        {
            Initialize(sdkEngine, cameraGuid, clientSubnet, streamingType, PhysicalAddress.None);
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid, StreamingType streamingType, Guid clientSubnet, PhysicalAddress networkAdapterBinding)
        {
            Initialize(sdkEngine, cameraGuid, clientSubnet, streamingType, networkAdapterBinding);
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid, StreamingType streamingType, Guid clientSubnet, PhysicalAddress networkAdapterBinding, IEnumerable<Guid> playbackVideoSources)
        {
            Initialize(sdkEngine, cameraGuid, clientSubnet, streamingType, networkAdapterBinding);
        }

        public void PlayArchive(DateTime seekTime)
        {
            bool wasLive = IsPlayingLiveStream;
            Seek(seekTime);
            if (wasLive) Raise(LivePlaybackModeToggled, EventArgs.Empty);
        }

        public void PlayFile()
        {
            Seek(PlaybackSequencesList[0].StartTime);
        }

        public void PrepareNextVideoInSequence(IEngine sdkEngine, Guid cameraGuid, Guid clientSubnet, StreamingType streamingType, PhysicalAddress networkAdapterBinding)
        {
            sdkEngine.GetCamera(cameraGuid);
            m_next = Tuple.Create(sdkEngine, cameraGuid, clientSubnet, streamingType, networkAdapterBinding);
        }

        /// <summary>Stops, then plays live the camera given to PrepareNextVideoInSequence.</summary>
        public void SwitchToNextVideoInSequence()
        {
            if (m_next == null) throw new SdkException("No next video prepared.");
            Stop();
            Initialize(m_next.Item1, m_next.Item2, m_next.Item3, m_next.Item4, m_next.Item5);
            m_next = null;
            PlayLive();
        }

        public void SetViewWindow(int left, int top, int width, int height)
        {
            ViewSize = new System.Windows.Size(width, height);
        }

        public void ClearViewWindow()
        {
            ViewSize = System.Windows.Size.Empty;
        }

        public void ShowSpecialOverlay(OverlayType overlayType)
        {
            m_overlay = overlayType;
        }

        public Bitmap SnapShot()
        {
            return SnapShot((int)Dimension.Width, (int)Dimension.Height, false, null);
        }

        public Bitmap SnapShot(bool applyZoomToSnapShot, bool writeDateTime, string additionnalData)
        {
            return SnapShot((int)Dimension.Width, (int)Dimension.Height, writeDateTime, additionnalData);
        }

        /// <summary>The current frame at the size asked, with the frame time and the text written on it when asked.</summary>
        public Bitmap SnapShot(int width, int height, bool writeDateTime, string additionnalData)
        {
            if (State == PlayerState.Stopped) throw new SdkException("The player shows no frame.");
            using (var content = MakeFrame(m_frames))
            using (var frame = content.GetBitmap())
            using (var source = frame.Bitmap)
            {
                var snapshot = new Bitmap(width, height);
                using (var graphics = Graphics.FromImage(snapshot))
                {
                    graphics.DrawImage(source, 0, 0, width, height);
                    var text = ((writeDateTime ? LastRenderedFrameTime.ToString("u") + " " : "") + (additionnalData ?? "")).Trim();
                    if (text.Length > 0) graphics.DrawString(text, SystemFonts.DefaultFont, Brushes.White, 2, 2);
                }
                return snapshot;
            }
        }

        protected override void OnFrame(DateTime frameTime, bool isKeyFrame)
        {
            m_frames++;
            Raise(FrameRendered, new FrameRenderedEventArgs(frameTime));
        }
    }
}
