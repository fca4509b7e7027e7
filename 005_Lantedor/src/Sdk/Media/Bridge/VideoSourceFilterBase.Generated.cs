/*
 * Adapts the events of the wrapped media-layer video source filter into bridge-layer events with
 * the same names. Each public event keeps its subscribers in a private backing event. It attaches
 * one forwarding handler to VideoSourceFilterBaseInstance only while it has at least one
 * subscriber, and detaches that handler when the last subscriber leaves. When a forwarder runs, it
 * re-raises the event with this wrapper as sender if the wrapped filter raised it, converts any
 * other sender through GeneralSdkBridgeConverter, and converts typed arguments with ToBridge.
 * VideoSourceFilterBaseInstance must be assigned before any handler is added or removed, and
 * Dispose detaches all sixteen forwarders directly.
 */
using Lantedor.Sdk.Bridge;
using System;
using System.Collections.Generic;
using GSdk = Lantedor.Sdk;
using GSdkMedia = Lantedor.Sdk.Media;

namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// Represent the capability to perform playback operations.
    /// </summary>
    public partial class VideoSourceFilterBase
    {
        #region Events

        /// <summary>
        /// Holds the bridge-side subscribers of BitRateRefreshed. A null value means nobody is
        /// listening, and the accessors below use that to decide when to attach or detach the
        /// single forwarding handler on the wrapped filter.
        /// </summary>
        private event EventHandler<BitRateRefreshedEventArgs> BitRateRefreshedInternal;
        /// <summary>
        /// Raised when the received bitrate is refreshed.
        /// </summary>
        public event EventHandler<BitRateRefreshedEventArgs> BitRateRefreshed
        {
            // The null check runs before combining, so only the change from zero subscribers to
            // one attaches OnBitRateRefreshed. A second handler, or the same handler added twice,
            // only grows the invocation list stored here.
            add
            {
                if (BitRateRefreshedInternal == null)
                {
                    // Reading VideoSourceFilterBaseInstance here throws NullReferenceException if
                    // it is still null, for example after the parameterless constructor. Because
                    // this happens before the combine below, the new handler is not stored in that
                    // case either.
                    VideoSourceFilterBaseInstance.BitRateRefreshed += OnBitRateRefreshed;
                }
                // The subscriber is combined only after the wrapped event has accepted the
                // forwarder, so a failing attach leaves the backing list unchanged.
                BitRateRefreshedInternal += value;
            }
            remove
            {
                // Delegate removal takes out the last matching occurrence of value. If the same
                // handler was added twice, one copy stays, the list is still non-null, and the
                // wrapped subscription remains in place.
                BitRateRefreshedInternal -= value;
                // Null after removal means the list is now empty. For example, add h and then
                // remove h leaves null, so the forwarder is detached and the wrapped filter stops
                // calling into this wrapper while nobody listens.
                if (BitRateRefreshedInternal == null)
                {
                    // This also runs when value was never added and the list was already null.
                    // Removing an unknown handler therefore still calls the wrapped event's remove
                    // accessor for OnBitRateRefreshed.
                    VideoSourceFilterBaseInstance.BitRateRefreshed -= OnBitRateRefreshed;
                }
            }
        }

        /// <summary>
        /// Uses the same attach-on-first, detach-on-last pattern as BitRateRefreshed, with
        /// OnBlockCameraUpdated as the forwarder on the wrapped filter.
        /// </summary>
        private event EventHandler<BlockCameraUpdatedEventArgs> BlockCameraUpdatedInternal;
        /// <summary>
        /// Raised when block cameras has been updated for a Block camera
        /// </summary>
        public event EventHandler<BlockCameraUpdatedEventArgs> BlockCameraUpdated
        {
            add
            {
                if (BlockCameraUpdatedInternal == null)
                {
                    VideoSourceFilterBaseInstance.BlockCameraUpdated += OnBlockCameraUpdated;
                }
                BlockCameraUpdatedInternal += value;
            }
            remove
            {
                BlockCameraUpdatedInternal -= value;
                if (BlockCameraUpdatedInternal == null)
                {
                    VideoSourceFilterBaseInstance.BlockCameraUpdated -= OnBlockCameraUpdated;
                }
            }
        }

        /// <summary>
        /// Backing list for BufferingProgressChanged. Its accessors attach
        /// OnBufferingProgressChanged only while this list is non-null.
        /// </summary>
        private event EventHandler<BufferingProgressChangedEventArgs> BufferingProgressChangedInternal;
        /// <summary>
        /// Raised at the time the playback DVR buffering is being refreshed.
        /// </summary>
        public event EventHandler<BufferingProgressChangedEventArgs> BufferingProgressChanged
        {
            add
            {
                if (BufferingProgressChangedInternal == null)
                {
                    VideoSourceFilterBaseInstance.BufferingProgressChanged += OnBufferingProgressChanged;
                }
                BufferingProgressChangedInternal += value;
            }
            remove
            {
                BufferingProgressChangedInternal -= value;
                if (BufferingProgressChangedInternal == null)
                {
                    VideoSourceFilterBaseInstance.BufferingProgressChanged -= OnBufferingProgressChanged;
                }
            }
        }

        /// <summary>
        /// Backing list for BufferingWriteCapacityChanged. It follows the same null-driven attach
        /// and detach rule as the events above.
        /// </summary>
        private event EventHandler<BufferingWriteCapacityChangedEventArgs> BufferingWriteCapacityChangedInternal;
        /// <summary>
        /// Raised when the Dvr buffering's writing capacity is changed.
        /// </summary>
        public event EventHandler<BufferingWriteCapacityChangedEventArgs> BufferingWriteCapacityChanged
        {
            add
            {
                if (BufferingWriteCapacityChangedInternal == null)
                {
                    VideoSourceFilterBaseInstance.BufferingWriteCapacityChanged += OnBufferingWriteCapacityChanged;
                }
                BufferingWriteCapacityChangedInternal += value;
            }
            remove
            {
                BufferingWriteCapacityChangedInternal -= value;
                if (BufferingWriteCapacityChangedInternal == null)
                {
                    VideoSourceFilterBaseInstance.BufferingWriteCapacityChanged -= OnBufferingWriteCapacityChanged;
                }
            }
        }

        /// <summary>
        /// Backing list for FrameRateRefreshed, forwarded through OnFrameRateRefreshed with its
        /// arguments converted by ToBridge.
        /// </summary>
        private event EventHandler<FrameRateRefreshedEventArgs> FrameRateRefreshedInternal;
        /// <summary>
        /// Raised when the frame rate is refreshed.
        /// </summary>
        public event EventHandler<FrameRateRefreshedEventArgs> FrameRateRefreshed
        {
            add
            {
                if (FrameRateRefreshedInternal == null)
                {
                    VideoSourceFilterBaseInstance.FrameRateRefreshed += OnFrameRateRefreshed;
                }
                FrameRateRefreshedInternal += value;
            }
            remove
            {
                FrameRateRefreshedInternal -= value;
                if (FrameRateRefreshedInternal == null)
                {
                    VideoSourceFilterBaseInstance.FrameRateRefreshed -= OnFrameRateRefreshed;
                }
            }
        }

        /// <summary>
        /// Unicast counterpart of MulticastIpSourceRefreshed. The two events share an argument type
        /// but have separate lists and separate forwarders on the wrapped filter.
        /// </summary>
        private event EventHandler<IpSourceRefreshedEventArgs> IpSourceRefreshedInternal;
        /// <summary>
        /// Raised when the unicast IP source is refreshed.
        /// </summary>
        public event EventHandler<IpSourceRefreshedEventArgs> IpSourceRefreshed
        {
            add
            {
                if (IpSourceRefreshedInternal == null)
                {
                    VideoSourceFilterBaseInstance.IpSourceRefreshed += OnIpSourceRefreshed;
                }
                IpSourceRefreshedInternal += value;
            }
            remove
            {
                IpSourceRefreshedInternal -= value;
                if (IpSourceRefreshedInternal == null)
                {
                    VideoSourceFilterBaseInstance.IpSourceRefreshed -= OnIpSourceRefreshed;
                }
            }
        }

        /// <summary>
        /// Declared as plain EventHandler because the wrapped LiveCachingDisabled carries
        /// System.EventArgs. OnLiveCachingDisabled forwards that object without conversion.
        /// </summary>
        private event EventHandler LiveCachingDisabledInternal;
        /// <summary>
        /// Raised when the live caching is disabled.
        /// </summary>
        public event EventHandler LiveCachingDisabled
        {
            add
            {
                if (LiveCachingDisabledInternal == null)
                {
                    // As with every event here, this line is reached only for the first
                    // subscriber. Later adds skip it and only extend LiveCachingDisabledInternal.
                    VideoSourceFilterBaseInstance.LiveCachingDisabled += OnLiveCachingDisabled;
                }
                LiveCachingDisabledInternal += value;
            }
            remove
            {
                LiveCachingDisabledInternal -= value;
                if (LiveCachingDisabledInternal == null)
                {
                    VideoSourceFilterBaseInstance.LiveCachingDisabled -= OnLiveCachingDisabled;
                }
            }
        }

        /// <summary>
        /// Has its own backing list and its own forwarder, so multicast subscribers are attached
        /// and detached independently of IpSourceRefreshed even though both use
        /// IpSourceRefreshedEventArgs.
        /// </summary>
        private event EventHandler<IpSourceRefreshedEventArgs> MulticastIpSourceRefreshedInternal;
        /// <summary>
        /// Raised when the multicast IP source is refreshed.
        /// </summary>
        public event EventHandler<IpSourceRefreshedEventArgs> MulticastIpSourceRefreshed
        {
            add
            {
                if (MulticastIpSourceRefreshedInternal == null)
                {
                    VideoSourceFilterBaseInstance.MulticastIpSourceRefreshed += OnMulticastIpSourceRefreshed;
                }
                MulticastIpSourceRefreshedInternal += value;
            }
            remove
            {
                MulticastIpSourceRefreshedInternal -= value;
                if (MulticastIpSourceRefreshedInternal == null)
                {
                    VideoSourceFilterBaseInstance.MulticastIpSourceRefreshed -= OnMulticastIpSourceRefreshed;
                }
            }
        }

        /// <summary>
        /// Plain EventHandler. Subscribers receive the wrapped filter's System.EventArgs object
        /// unchanged, with only the sender translated.
        /// </summary>
        private event EventHandler PlaybackSequenceListRetreivedInternal;
        /// <summary>
        /// Raised when Playback List is retrieved.
        /// </summary>
        public event EventHandler PlaybackSequenceListRetreived
        {
            add
            {
                if (PlaybackSequenceListRetreivedInternal == null)
                {
                    VideoSourceFilterBaseInstance.PlaybackSequenceListRetreived += OnPlaybackSequenceListRetreived;
                }
                PlaybackSequenceListRetreivedInternal += value;
            }
            remove
            {
                PlaybackSequenceListRetreivedInternal -= value;
                if (PlaybackSequenceListRetreivedInternal == null)
                {
                    VideoSourceFilterBaseInstance.PlaybackSequenceListRetreived -= OnPlaybackSequenceListRetreived;
                }
            }
        }

        /// <summary>
        /// Subscribers get PlayerStateChangedEventArgs converted by ToBridge in
        /// OnPlayerStateChanged each time the wrapped filter raises the event.
        /// </summary>
        private event EventHandler<PlayerStateChangedEventArgs> PlayerStateChangedInternal;
        /// <summary>
        /// Raised when the player state is changed.
        /// </summary>
        public event EventHandler<PlayerStateChangedEventArgs> PlayerStateChanged
        {
            add
            {
                if (PlayerStateChangedInternal == null)
                {
                    VideoSourceFilterBaseInstance.PlayerStateChanged += OnPlayerStateChanged;
                }
                PlayerStateChangedInternal += value;
            }
            remove
            {
                PlayerStateChangedInternal -= value;
                if (PlayerStateChangedInternal == null)
                {
                    VideoSourceFilterBaseInstance.PlayerStateChanged -= OnPlayerStateChanged;
                }
            }
        }

        /// <summary>
        /// Backing list for RtpPacketsLostRefreshed. The bridged arguments are produced per raise
        /// in OnRtpPacketsLostRefreshed.
        /// </summary>
        private event EventHandler<RtpPacketsLostRefreshedEventArgs> RtpPacketsLostRefreshedInternal;
        /// <summary>
        /// Raised when the number of RTP packets lost is refreshed.
        /// </summary>
        public event EventHandler<RtpPacketsLostRefreshedEventArgs> RtpPacketsLostRefreshed
        {
            add
            {
                if (RtpPacketsLostRefreshedInternal == null)
                {
                    VideoSourceFilterBaseInstance.RtpPacketsLostRefreshed += OnRtpPacketsLostRefreshed;
                }
                RtpPacketsLostRefreshedInternal += value;
            }
            remove
            {
                RtpPacketsLostRefreshedInternal -= value;
                if (RtpPacketsLostRefreshedInternal == null)
                {
                    VideoSourceFilterBaseInstance.RtpPacketsLostRefreshed -= OnRtpPacketsLostRefreshed;
                }
            }
        }

        /// <summary>
        /// Plain EventHandler, paired with Stopped. Each of the two events keeps its own list and
        /// forwarder, so listening to one does not attach the other.
        /// </summary>
        private event EventHandler StartedInternal;
        /// <summary>
        /// Raised when the player has started playback.
        /// </summary>
        public event EventHandler Started
        {
            add
            {
                if (StartedInternal == null)
                {
                    VideoSourceFilterBaseInstance.Started += OnStarted;
                }
                StartedInternal += value;
            }
            remove
            {
                StartedInternal -= value;
                if (StartedInternal == null)
                {
                    VideoSourceFilterBaseInstance.Started -= OnStarted;
                }
            }
        }

        /// <summary>
        /// Backing list for StartedSinceRefreshed, forwarded with arguments converted through
        /// ToBridge.
        /// </summary>
        private event EventHandler<StartedSinceRefreshedEventArgs> StartedSinceRefreshedInternal;
        /// <summary>
        /// Raised when the start time is refreshed.
        /// </summary>
        public event EventHandler<StartedSinceRefreshedEventArgs> StartedSinceRefreshed
        {
            add
            {
                if (StartedSinceRefreshedInternal == null)
                {
                    VideoSourceFilterBaseInstance.StartedSinceRefreshed += OnStartedSinceRefreshed;
                }
                StartedSinceRefreshedInternal += value;
            }
            remove
            {
                StartedSinceRefreshedInternal -= value;
                if (StartedSinceRefreshedInternal == null)
                {
                    VideoSourceFilterBaseInstance.StartedSinceRefreshed -= OnStartedSinceRefreshed;
                }
            }
        }

        /// <summary>
        /// Plain EventHandler. OnStopped passes the wrapped System.EventArgs through unchanged.
        /// </summary>
        private event EventHandler StoppedInternal;
        /// <summary>
        /// Raised when the player has stopped playback of video.
        /// </summary>
        public event EventHandler Stopped
        {
            add
            {
                if (StoppedInternal == null)
                {
                    VideoSourceFilterBaseInstance.Stopped += OnStopped;
                }
                StoppedInternal += value;
            }
            remove
            {
                StoppedInternal -= value;
                if (StoppedInternal == null)
                {
                    VideoSourceFilterBaseInstance.Stopped -= OnStopped;
                }
            }
        }

        /// <summary>
        /// Uses UnhandledExceptionEventHandler rather than EventHandler&lt;T&gt; to match
        /// System.UnhandledExceptionEventArgs, which OnUnhandledException forwards without any
        /// bridge conversion.
        /// </summary>
        private event UnhandledExceptionEventHandler UnhandledExceptionInternal;
        /// <summary>
        /// Raised when the player encounters an unhandled exception.
        /// </summary>
        public event UnhandledExceptionEventHandler UnhandledException
        {
            add
            {
                if (UnhandledExceptionInternal == null)
                {
                    VideoSourceFilterBaseInstance.UnhandledException += OnUnhandledException;
                }
                UnhandledExceptionInternal += value;
            }
            remove
            {
                UnhandledExceptionInternal -= value;
                if (UnhandledExceptionInternal == null)
                {
                    VideoSourceFilterBaseInstance.UnhandledException -= OnUnhandledException;
                }
            }
        }

        /// <summary>
        /// Last of the sixteen backing events. Each one has a matching detach line in Dispose, so
        /// adding an event here needs a matching line there.
        /// </summary>
        private event EventHandler<VideoDimensionRefreshedEventArgs> VideoDimensionRefreshedInternal;
        /// <summary>
        /// Raised when the video's dimension is refreshed.
        /// </summary>
        public event EventHandler<VideoDimensionRefreshedEventArgs> VideoDimensionRefreshed
        {
            add
            {
                if (VideoDimensionRefreshedInternal == null)
                {
                    VideoSourceFilterBaseInstance.VideoDimensionRefreshed += OnVideoDimensionRefreshed;
                }
                VideoDimensionRefreshedInternal += value;
            }
            remove
            {
                VideoDimensionRefreshedInternal -= value;
                if (VideoDimensionRefreshedInternal == null)
                {
                    VideoSourceFilterBaseInstance.VideoDimensionRefreshed -= OnVideoDimensionRefreshed;
                }
            }
        }

        #region Event handlers

        /// <summary>
        /// Forwarder attached to the wrapped BitRateRefreshed while BitRateRefreshedInternal is
        /// non-null. It runs on whatever thread the wrapped filter raises the event on, because no
        /// thread switch is made here.
        /// </summary>
        private void OnBitRateRefreshed(Object sender, GSdkMedia.BitRateRefreshedEventArgs e)
        {
            // The delegate is copied to a local first, so a remove on another thread between the
            // null check and the call cannot make the call run on null.
            var bitRateRefreshed = BitRateRefreshedInternal;
            if (bitRateRefreshed != null)
            {
                // ReferenceEquals compares identity, so only the exact wrapped object is replaced
                // by this wrapper. A raise from VideoSourceFilterBaseInstance reaches subscribers
                // with sender equal to this; any other sender goes through TryConvertToBridge, and
                // its result is passed on as returned.
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    bitRateRefreshed(this, e.ToBridge());
                else
                    bitRateRefreshed(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e.ToBridge());
            }
        }

        /// <summary>
        /// Forwards the same way as OnBitRateRefreshed: copy to a local, swap the sender to this
        /// when it is the wrapped filter, and convert the arguments with ToBridge.
        /// </summary>
        private void OnBlockCameraUpdated(Object sender, GSdkMedia.BlockCameraUpdatedEventArgs e)
        {
            var blockCameraUpdated = BlockCameraUpdatedInternal;
            if (blockCameraUpdated != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    blockCameraUpdated(this, e.ToBridge());
                else
                    blockCameraUpdated(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e.ToBridge());
            }
        }

        /// <summary>
        /// Calls ToBridge once per raise, and that result is what every buffering-progress
        /// subscriber receives.
        /// </summary>
        private void OnBufferingProgressChanged(Object sender, GSdkMedia.BufferingProgressChangedEventArgs e)
        {
            var bufferingProgressChanged = BufferingProgressChangedInternal;
            if (bufferingProgressChanged != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    bufferingProgressChanged(this, e.ToBridge());
                else
                    bufferingProgressChanged(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e.ToBridge());
            }
        }

        /// <summary>
        /// Forwarder for BufferingWriteCapacityChanged, following the same local-copy, sender-swap
        /// and argument-conversion steps.
        /// </summary>
        private void OnBufferingWriteCapacityChanged(Object sender, GSdkMedia.BufferingWriteCapacityChangedEventArgs e)
        {
            var bufferingWriteCapacityChanged = BufferingWriteCapacityChangedInternal;
            if (bufferingWriteCapacityChanged != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    bufferingWriteCapacityChanged(this, e.ToBridge());
                else
                    bufferingWriteCapacityChanged(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e.ToBridge());
            }
        }

        /// <summary>
        /// Forwarder for FrameRateRefreshed. If every subscriber left before the raise, the local
        /// is null and nothing is called.
        /// </summary>
        private void OnFrameRateRefreshed(Object sender, GSdkMedia.FrameRateRefreshedEventArgs e)
        {
            var frameRateRefreshed = FrameRateRefreshedInternal;
            if (frameRateRefreshed != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    frameRateRefreshed(this, e.ToBridge());
                else
                    frameRateRefreshed(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e.ToBridge());
            }
        }

        /// <summary>
        /// Raises only IpSourceRefreshedInternal, so multicast listeners are not called for unicast
        /// refreshes.
        /// </summary>
        private void OnIpSourceRefreshed(Object sender, GSdkMedia.IpSourceRefreshedEventArgs e)
        {
            var ipSourceRefreshed = IpSourceRefreshedInternal;
            if (ipSourceRefreshed != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    ipSourceRefreshed(this, e.ToBridge());
                else
                    ipSourceRefreshed(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e.ToBridge());
            }
        }

        /// <summary>
        /// System.EventArgs has no bridge form here, so e is passed through untouched and only the
        /// sender is translated.
        /// </summary>
        private void OnLiveCachingDisabled(Object sender, System.EventArgs e)
        {
            var liveCachingDisabled = LiveCachingDisabledInternal;
            if (liveCachingDisabled != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    liveCachingDisabled(this, e);
                else
                    liveCachingDisabled(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e);
            }
        }

        /// <summary>
        /// Uses the same argument conversion as OnIpSourceRefreshed but raises
        /// MulticastIpSourceRefreshedInternal, so unicast listeners never see multicast refreshes.
        /// </summary>
        private void OnMulticastIpSourceRefreshed(Object sender, GSdkMedia.IpSourceRefreshedEventArgs e)
        {
            var multicastIpSourceRefreshed = MulticastIpSourceRefreshedInternal;
            if (multicastIpSourceRefreshed != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    multicastIpSourceRefreshed(this, e.ToBridge());
                else
                    multicastIpSourceRefreshed(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e.ToBridge());
            }
        }

        /// <summary>
        /// Passes System.EventArgs through as it is, like OnLiveCachingDisabled, after the same
        /// sender swap.
        /// </summary>
        private void OnPlaybackSequenceListRetreived(Object sender, System.EventArgs e)
        {
            var playbackSequenceListRetreived = PlaybackSequenceListRetreivedInternal;
            if (playbackSequenceListRetreived != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    playbackSequenceListRetreived(this, e);
                else
                    playbackSequenceListRetreived(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e);
            }
        }

        /// <summary>
        /// Converts PlayerStateChangedEventArgs with ToBridge before invoking the bridge
        /// subscribers.
        /// </summary>
        private void OnPlayerStateChanged(Object sender, GSdkMedia.PlayerStateChangedEventArgs e)
        {
            var playerStateChanged = PlayerStateChangedInternal;
            if (playerStateChanged != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    playerStateChanged(this, e.ToBridge());
                else
                    playerStateChanged(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e.ToBridge());
            }
        }

        /// <summary>
        /// Forwarder for RtpPacketsLostRefreshed, using the same local copy and sender handling as
        /// the other typed events.
        /// </summary>
        private void OnRtpPacketsLostRefreshed(Object sender, GSdkMedia.RtpPacketsLostRefreshedEventArgs e)
        {
            var rtpPacketsLostRefreshed = RtpPacketsLostRefreshedInternal;
            if (rtpPacketsLostRefreshed != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    rtpPacketsLostRefreshed(this, e.ToBridge());
                else
                    rtpPacketsLostRefreshed(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e.ToBridge());
            }
        }

        /// <summary>
        /// Forwarder for Started. Its arguments are forwarded as they are because the event carries
        /// System.EventArgs.
        /// </summary>
        private void OnStarted(Object sender, System.EventArgs e)
        {
            var started = StartedInternal;
            if (started != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    started(this, e);
                else
                    started(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e);
            }
        }

        /// <summary>
        /// Converts StartedSinceRefreshedEventArgs with ToBridge on each raise before calling the
        /// subscribers.
        /// </summary>
        private void OnStartedSinceRefreshed(Object sender, GSdkMedia.StartedSinceRefreshedEventArgs e)
        {
            var startedSinceRefreshed = StartedSinceRefreshedInternal;
            if (startedSinceRefreshed != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    startedSinceRefreshed(this, e.ToBridge());
                else
                    startedSinceRefreshed(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e.ToBridge());
            }
        }

        /// <summary>
        /// Forwarder for Stopped. Like Started, it forwards the wrapped arguments unchanged.
        /// </summary>
        private void OnStopped(Object sender, System.EventArgs e)
        {
            var stopped = StoppedInternal;
            if (stopped != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    stopped(this, e);
                else
                    stopped(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e);
            }
        }

        /// <summary>
        /// UnhandledExceptionEventArgs is a System type, so it is forwarded unchanged while the
        /// sender still goes through the same identity check.
        /// </summary>
        private void OnUnhandledException(Object sender, UnhandledExceptionEventArgs e)
        {
            var unhandledException = UnhandledExceptionInternal;
            if (unhandledException != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    unhandledException(this, e);
                else
                    unhandledException(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e);
            }
        }
        
        /// <summary>
        /// Like every forwarder, it reads the backing event only once. A subscriber removed while
        /// this raise is running still receives the call that is already in progress.
        /// </summary>
        private void OnVideoDimensionRefreshed(Object sender, GSdkMedia.VideoDimensionRefreshedEventArgs e)
        {
            var videoDimensionRefreshed = VideoDimensionRefreshedInternal;
            if (videoDimensionRefreshed != null)
            {
                if (ReferenceEquals(sender, VideoSourceFilterBaseInstance))
                    videoDimensionRefreshed(this, e.ToBridge());
                else
                    videoDimensionRefreshed(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e.ToBridge());
            }
        }
        #endregion
        #endregion
    }
}
