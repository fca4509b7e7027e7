using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Controls;

namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// Supports the ability to play live media stream or video files in MP4 format.
    /// </summary>
    /// <remarks>
    /// Only one MediaPlayer per camera can be created. For performance related reasons, Lantedor.Sdk.Media.MediaPlayer caches DirectX textures. The application is responsible to free DirectX resources by calling the varying CleanUpResources and CleanUpStaticResources methods when the application is shutting down or if MediaPlayers are going to be removed for a long time period.
    /// You can check if the Live Video is available through the camera manager.
    /// </remarks>
    public sealed class MediaPlayer : UserControl
    {
        /// <summary>
        /// Set once, at the end of Dispose(bool). It keeps the teardown from running twice.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Wraps a player that already exists. Being internal, it is callable only from this
        /// assembly or its friend assemblies. No events are hooked here: each forwarding handler is
        /// attached when its public event gets its first subscriber.
        /// </summary>
        internal MediaPlayer(Lantedor.Sdk.Media.MediaPlayer instance)
        {
            // No null check is made. A null instance is accepted and only fails at the first
            // member access or event subscription.
            MediaPlayerInstance = instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Lantedor.Sdk.Media.MediaPlayer"/> class.
        /// </summary>
        public MediaPlayer()
            : this(new Lantedor.Sdk.Media.MediaPlayer())
        {
        }
        
        /// <summary>
        /// The wrapped player that every member and event forwards to. Null once Dispose has run.
        /// </summary>
        protected internal Lantedor.Sdk.Media.MediaPlayer MediaPlayerInstance { get; protected set; }

        /// <summary>
        /// Holds only the public subscribers. The wrapped player's event is hooked only while this
        /// list is non-empty. When nobody listens, the wrapped notifications never reach this class
        /// and no argument conversion happens.
        /// </summary>
        private event System.EventHandler<BitRateRefreshedEventArgs> BitRateRefreshedInternal;
        /// <summary>
        /// This event is fired when the bitrate of a file being played is refreshed. The bitrate is refreshed every second.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This event allows you to react on the refreshing of the media bit rate.<br />
        /// Note that this event is an internal implementation and should never be used to render the video. You should use the event OnFrameRendered since warrantee that the video will be updated according to the play speed.<br />
        /// The frame rate is accessible through the property Lantedor.Sdk.Media.MediaPlayer.BitRate.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler<BitRateRefreshedEventArgs> BitRateRefreshed
        {
            // DebuggerStepThrough makes the debugger step over these accessors, so stepping
            // through a subscription goes straight into the caller's own code.
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                // The first public subscriber attaches the forwarding handler to the wrapped
                // player. Later subscribers only join BitRateRefreshedInternal, so the wrapped
                // event is hooked once no matter how many handlers are added. The null check and
                // the hook are separate steps. The type documents instance members as not thread
                // safe, so adds and removes for one event must not race.
                if (BitRateRefreshedInternal == null)
                {
                    MediaPlayerInstance.BitRateRefreshed += OnBitRateRefreshed;
                }
                // Adding the same handler twice puts it in the list twice. It is then called twice
                // per notification and must be removed twice before the wrapped event is unhooked.
                BitRateRefreshedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                // Removal happens before the test, so the wrapped event is unhooked exactly when
                // the last public handler leaves. Removing a handler that was never added leaves
                // the list unchanged.
                BitRateRefreshedInternal -= value;
                if (BitRateRefreshedInternal == null)
                {
                    MediaPlayerInstance.BitRateRefreshed -= OnBitRateRefreshed;
                }
            }
        }

        private event System.EventHandler<BufferingProgressChangedEventArgs> BufferingProgressChangedInternal;
        /// <summary>
        /// This event is fired when the number of media elements required for the PlayOutBufferCache has been reached.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This event allows you to pre-buffered live video for example, if you don't want to end up with a blank video at the beginning of the playback.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler<BufferingProgressChangedEventArgs> BufferingProgressChanged
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (BufferingProgressChangedInternal == null)
                {
                    MediaPlayerInstance.BufferingProgressChanged += OnBufferingProgressChanged;
                }
                BufferingProgressChangedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                BufferingProgressChangedInternal -= value;
                if (BufferingProgressChangedInternal == null)
                {
                    MediaPlayerInstance.BufferingProgressChanged -= OnBufferingProgressChanged;
                }
            }
        }

        private event System.EventHandler<BufferingWriteCapacityChangedEventArgs> BufferingWriteCapacityChangedInternal;
        /// <summary>
        /// This event is fired when the buffering filter has changed its internal write capacity.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This event allows you to track the buffering aspect of the video. For example, every 100 data added in the MediaPlayer buffer this event is called.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler<BufferingWriteCapacityChangedEventArgs> BufferingWriteCapacityChanged
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (BufferingWriteCapacityChangedInternal == null)
                {
                    MediaPlayerInstance.BufferingWriteCapacityChanged += OnBufferingWriteCapacityChanged;
                }
                BufferingWriteCapacityChangedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                BufferingWriteCapacityChangedInternal -= value;
                if (BufferingWriteCapacityChangedInternal == null)
                {
                    MediaPlayerInstance.BufferingWriteCapacityChanged -= OnBufferingWriteCapacityChanged;
                }
            }
        }
        
        private event System.EventHandler<FrameRateRefreshedEventArgs> FrameRateRefreshedInternal;
        /// <summary>
        /// This event is fired when the Frame Rate is refreshed. The frame rate is refreshed every second.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This event allows you to react on the refreshing of the media frame rate. 
        /// The frame rate is accessible through the Lantedor.Sdk.Media.MediaPlayer.FrameRate property.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler<FrameRateRefreshedEventArgs> FrameRateRefreshed
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (FrameRateRefreshedInternal == null)
                {
                    MediaPlayerInstance.FrameRateRefreshed += OnFrameRateRefreshed;
                }
                FrameRateRefreshedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                FrameRateRefreshedInternal -= value;
                if (FrameRateRefreshedInternal == null)
                {
                    MediaPlayerInstance.FrameRateRefreshed -= OnFrameRateRefreshed;
                }
            }
        }

        private event System.EventHandler<FrameRenderedEventArgs> FrameRenderedInternal;
        /// <summary>
        /// This event is fired when a live or playback frame was rendered.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The event OnFrameRendered is your only warranty that the video in the Media Player will be updated properly. Note that if you have a 10 fps when playing archive even though this event will be called every time a frame is rendered the update of the video will only occur every 100 ms. 
        /// Because this event is fired after a video frame was rendered in the internal buffers, it is the perfect place to snapshot the video and save it locally.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler<FrameRenderedEventArgs> FrameRendered
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (FrameRenderedInternal == null)
                {
                    MediaPlayerInstance.FrameRendered += OnFrameRendered;
                }
                FrameRenderedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                FrameRenderedInternal -= value;
                if (FrameRenderedInternal == null)
                {
                    MediaPlayerInstance.FrameRendered -= OnFrameRendered;
                }
            }
        }

        private event System.EventHandler<IpSourceRefreshedEventArgs> IpSourceRefreshedInternal;
        /// <summary>
        /// This event is fired when the Ip Source of the player is refreshed.
        /// </summary>
        /// <remarks>
        /// <para>
        /// You must listen to these events when you are playing an archived video as well as streaming live video.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler<IpSourceRefreshedEventArgs> IpSourceRefreshed
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (IpSourceRefreshedInternal == null)
                {
                    MediaPlayerInstance.IpSourceRefreshed += OnIpSourceRefreshed;
                }
                IpSourceRefreshedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                IpSourceRefreshedInternal -= value;
                if (IpSourceRefreshedInternal == null)
                {
                    MediaPlayerInstance.IpSourceRefreshed -= OnIpSourceRefreshed;
                }
            }
        }
        
        private event System.EventHandler LiveCachingDisabledInternal;
        /// <summary>
        /// This event is fired when the Lantedor.Sdk.Media.MediaPlayer.IsLiveCachingEnabled is disabled because an error has occurred.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This event is to ensure that the user is aware that the MediaPlayer is no longer in live mode and that the media is not up to date.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler LiveCachingDisabled
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (LiveCachingDisabledInternal == null)
                {
                    MediaPlayerInstance.LiveCachingDisabled += OnLiveCachingDisabled;
                }
                LiveCachingDisabledInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                LiveCachingDisabledInternal -= value;
                if (LiveCachingDisabledInternal == null)
                {
                    MediaPlayerInstance.LiveCachingDisabled -= OnLiveCachingDisabled;
                }
            }
        }

        private event System.EventHandler LivePlaybackModeToggledInternal;
        /// <summary>
        /// The Live Video state of the player has been switched from from live state to playback state or playback state to live state.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Each time the livemode has changed for playback mode to live mode vice versa, this event is fired so that applications can be aware that the sequence is finished.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler LivePlaybackModeToggled
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (LivePlaybackModeToggledInternal == null)
                {
                    MediaPlayerInstance.LivePlaybackModeToggled += OnLivePlaybackModeToggled;
                }
                LivePlaybackModeToggledInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                LivePlaybackModeToggledInternal -= value;
                if (LivePlaybackModeToggledInternal == null)
                {
                    MediaPlayerInstance.LivePlaybackModeToggled -= OnLivePlaybackModeToggled;
                }
            }
        }

        private event System.EventHandler<IpSourceRefreshedEventArgs> MulticastIpSourceRefreshedInternal;
        /// <summary>
        /// This event is fired when the Multicast IP SourceData of the player is refreshed.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This is only using when the Multicast streaming method is used. If the unicast steaming type is used the event <see cref="IpSourceRefreshed"/> will be used instead.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler<IpSourceRefreshedEventArgs> MulticastIpSourceRefreshed
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (MulticastIpSourceRefreshedInternal == null)
                {
                    // Hooks the wrapped MulticastIpSourceRefreshed event, not IpSourceRefreshed.
                    // The two lists are counted independently.
                    MediaPlayerInstance.MulticastIpSourceRefreshed += OnMulticastIpSourceRefreshed;
                }
                MulticastIpSourceRefreshedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                MulticastIpSourceRefreshedInternal -= value;
                if (MulticastIpSourceRefreshedInternal == null)
                {
                    MediaPlayerInstance.MulticastIpSourceRefreshed -= OnMulticastIpSourceRefreshed;
                }
            }
        }
        
        private event System.EventHandler NetworkTransportChangedInternal;
        /// <summary>
        /// This event is fired when the network transport has changed like switching from Tcp to Udp.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Once the MediaPlayer is initialized, this event will be fired.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler NetworkTransportChanged
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (NetworkTransportChangedInternal == null)
                {
                    MediaPlayerInstance.NetworkTransportChanged += OnNetworkTransportChanged;
                }
                NetworkTransportChangedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                NetworkTransportChangedInternal -= value;
                if (NetworkTransportChangedInternal == null)
                {
                    MediaPlayerInstance.NetworkTransportChanged -= OnNetworkTransportChanged;
                }
            }
        }
        
        private event System.EventHandler PlaybackSequenceListRetrievedInternal;
        /// <summary>
        /// This event is fired only when you are playing an archived video of a specified camera.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The event is fired when the sequences of video that are available are retrieved from the Server.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler PlaybackSequenceListRetrieved
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (PlaybackSequenceListRetrievedInternal == null)
                {
                    MediaPlayerInstance.PlaybackSequenceListRetrieved += OnPlaybackSequenceListRetrieved;
                }
                PlaybackSequenceListRetrievedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                PlaybackSequenceListRetrievedInternal -= value;
                if (PlaybackSequenceListRetrievedInternal == null)
                {
                    MediaPlayerInstance.PlaybackSequenceListRetrieved -= OnPlaybackSequenceListRetrieved;
                }
            }
        }
        
        private event System.EventHandler<PlayerStateChangedEventArgs> PlayerStateChangedInternal;
        /// <summary>
        /// This event is fired when the player state changed.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Can allow the user to know the state of the player after an action.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler<PlayerStateChangedEventArgs> PlayerStateChanged
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (PlayerStateChangedInternal == null)
                {
                    MediaPlayerInstance.PlayerStateChanged += OnPlayerStateChanged;
                }
                PlayerStateChangedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                PlayerStateChangedInternal -= value;
                if (PlayerStateChangedInternal == null)
                {
                    MediaPlayerInstance.PlayerStateChanged -= OnPlayerStateChanged;
                }
            }
        }
        
        private event System.EventHandler PlayOutBufferCacheNotBigEnoughInternal;
        /// <summary>
        /// This event is fired when the stream buffer cache is not big enough to play video smoothly for a live stream.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This event allows the user to increase the size of the play out buffer if events are fired continuously.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler PlayOutBufferCacheNotBigEnough
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (PlayOutBufferCacheNotBigEnoughInternal == null)
                {
                    MediaPlayerInstance.PlayOutBufferCacheNotBigEnough += OnPlayOutBufferCacheNotBigEnough;
                }
                PlayOutBufferCacheNotBigEnoughInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                PlayOutBufferCacheNotBigEnoughInternal -= value;
                if (PlayOutBufferCacheNotBigEnoughInternal == null)
                {
                    MediaPlayerInstance.PlayOutBufferCacheNotBigEnough -= OnPlayOutBufferCacheNotBigEnough;
                }
            }
        }

        private event System.EventHandler PlayOutBufferCacheOverflowInternal;
        /// <summary>
        /// This event is fired when the play out buffer cache is full when previously started.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This event allows the user to make the play out buffer bigger.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler PlayOutBufferCacheOverflow
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (PlayOutBufferCacheOverflowInternal == null)
                {
                    MediaPlayerInstance.PlayOutBufferCacheOverflow += OnPlayOutBufferCacheOverflow;
                }
                PlayOutBufferCacheOverflowInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                PlayOutBufferCacheOverflowInternal -= value;
                if (PlayOutBufferCacheOverflowInternal == null)
                {
                    MediaPlayerInstance.PlayOutBufferCacheOverflow -= OnPlayOutBufferCacheOverflow;
                }
            }
        }

        private event System.EventHandler<RtpPacketsLostRefreshedEventArgs> RtpPacketsLostRefreshedInternal;
        /// <summary>
        /// This event is fired when the number of Rtp packets lost is refreshed.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This event allows you to react on the refreshing of the number of Rtp packets lost. <br />
        /// The number of packetc lost is accessible through the Lantedor.Sdk.Media.MediaPlayer.PacketsLost property.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler<RtpPacketsLostRefreshedEventArgs> RtpPacketsLostRefreshed
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (RtpPacketsLostRefreshedInternal == null)
                {
                    MediaPlayerInstance.RtpPacketsLostRefreshed += OnRtpPacketsLostRefreshed;
                }
                RtpPacketsLostRefreshedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                RtpPacketsLostRefreshedInternal -= value;
                if (RtpPacketsLostRefreshedInternal == null)
                {
                    MediaPlayerInstance.RtpPacketsLostRefreshed -= OnRtpPacketsLostRefreshed;
                }
            }
        }
        
        private event System.EventHandler StartedInternal;
        /// <summary>
        /// This event is fired when the video stream playback has started.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This event allows you to know when the player is actually playing a video stream.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler Started
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (StartedInternal == null)
                {
                    MediaPlayerInstance.Started += OnStarted;
                }
                StartedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                StartedInternal -= value;
                if (StartedInternal == null)
                {
                    MediaPlayerInstance.Started -= OnStarted;
                }
            }
        }

        private event System.EventHandler<StartedSinceRefreshedEventArgs> StartedSinceRefreshedInternal;
        /// <summary>
        /// This event is fired when the Started Since value is refreshed.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This event allows you to react on the refreshing of the number of minutes since the player has started. <br />
        /// The number of minutes is refreshed every minute. Accessible through the StartedSince property.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler<StartedSinceRefreshedEventArgs> StartedSinceRefreshed
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (StartedSinceRefreshedInternal == null)
                {
                    MediaPlayerInstance.StartedSinceRefreshed += OnStartedSinceRefreshed;
                }
                StartedSinceRefreshedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                StartedSinceRefreshedInternal -= value;
                if (StartedSinceRefreshedInternal == null)
                {
                    MediaPlayerInstance.StartedSinceRefreshed -= OnStartedSinceRefreshed;
                }
            }
        }
        
        private event System.EventHandler StoppedInternal;
        /// <summary>
        /// This event is fired when the video stream playback is stopped, paused or error has occurred.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This event allows you to react to the stop of the video stream , pause  or error has occurred.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler Stopped
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (StoppedInternal == null)
                {
                    MediaPlayerInstance.Stopped += OnStopped;
                }
                StoppedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                StoppedInternal -= value;
                if (StoppedInternal == null)
                {
                    MediaPlayerInstance.Stopped -= OnStopped;
                }
            }
        }

        private event System.EventHandler SwitchedFromLiveCacheToPlaybackCacheInternal;
        /// <summary>
        /// This event occurs when a switch occurred from using the Live Cache to using the Playback Cache.
        /// </summary>
        /// <remarks>
        /// <para>
        /// When using both caches, it is possible to read the media in differents mode. BiDirectional , Live and Playback.<br />
        /// To understand the different caches and mode, read the MediaPlayer section of the SDK Developer Guide.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler SwitchedFromLiveCacheToPlaybackCache
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (SwitchedFromLiveCacheToPlaybackCacheInternal == null)
                {
                    MediaPlayerInstance.SwitchedFromLiveCacheToPlaybackCache += OnSwitchedFromLiveCacheToPlaybackCache;
                }
                SwitchedFromLiveCacheToPlaybackCacheInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                SwitchedFromLiveCacheToPlaybackCacheInternal -= value;
                if (SwitchedFromLiveCacheToPlaybackCacheInternal == null)
                {
                    MediaPlayerInstance.SwitchedFromLiveCacheToPlaybackCache -= OnSwitchedFromLiveCacheToPlaybackCache;
                }
            }
        }

        private event System.UnhandledExceptionEventHandler UnhandledExceptionInternal;
        /// <summary>
        /// This event is fired when an unhandled internal error occurred in the MediaPlayer.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The monitoring of this event is crucial as it will help you track down some obscure issues. You need to monitor this event in the Lantedor.Sdk.Engine class too.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.UnhandledExceptionEventHandler UnhandledException
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (UnhandledExceptionInternal == null)
                {
                    MediaPlayerInstance.UnhandledException += OnUnhandledException;
                }
                UnhandledExceptionInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                UnhandledExceptionInternal -= value;
                if (UnhandledExceptionInternal == null)
                {
                    MediaPlayerInstance.UnhandledException -= OnUnhandledException;
                }
            }
        }

        private event System.EventHandler<VideoDimensionRefreshedEventArgs> VideoDimensionRefreshedInternal;
        /// <summary>
        /// This event is fired when the dimension of the video has changed.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This event can be useful when you want to adapt the size of a rendered video container to the video dimension.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public event System.EventHandler<VideoDimensionRefreshedEventArgs> VideoDimensionRefreshed
        {
            [System.Diagnostics.DebuggerStepThrough]
            add
            {
                if (VideoDimensionRefreshedInternal == null)
                {
                    MediaPlayerInstance.VideoDimensionRefreshed += OnVideoDimensionRefreshed;
                }
                VideoDimensionRefreshedInternal += value;
            }
            [System.Diagnostics.DebuggerStepThrough]
            remove
            {
                VideoDimensionRefreshedInternal -= value;
                if (VideoDimensionRefreshedInternal == null)
                {
                    MediaPlayerInstance.VideoDimensionRefreshed -= OnVideoDimensionRefreshed;
                }
            }
        }

        #region Event Handler Implementations
        
        #region BitRateRefreshedEventHandler

        /// <summary>
        /// Forwards a BitRateRefreshed notification from the wrapped player to the public
        /// subscribers, after swapping sender and arguments for their public counterparts. The same
        /// shape is used by every forwarding handler below.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void OnBitRateRefreshed(object sender, Lantedor.Sdk.Media.BitRateRefreshedEventArgs e)
        {
            // The delegate is read into a local once. A remove on another thread between the null
            // check and the call then cannot leave a null delegate to invoke, and the subscribers
            // called are the ones present at that moment.
            System.EventHandler<BitRateRefreshedEventArgs> eventDelegate = BitRateRefreshedInternal;

            if (eventDelegate != null)
            {
                // Notifications raised by the wrapped player report this wrapper as sender.
                // Subscribers therefore see the public MediaPlayer type, the same object they
                // subscribed on, and can compare senders by reference.
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    // The arguments are converted once per notification, and the same converted
                    // object is handed to every subscriber in the multicast list.
                    eventDelegate(this, e.ToBridge());
                }
                else
                {
                    // Any other sender is passed through TryConvertToBridge rather than being
                    // replaced by this wrapper.
                    eventDelegate(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        #endregion

        #region BufferingProgressChangedEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnBufferingProgressChanged(object sender, Lantedor.Sdk.Media.BufferingProgressChangedEventArgs e)
        {
            System.EventHandler<BufferingProgressChangedEventArgs> eventDelegate = BufferingProgressChangedInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e.ToBridge());
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        #endregion

        #region BufferingWriteCapacityChangedEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnBufferingWriteCapacityChanged(object sender, Lantedor.Sdk.Media.BufferingWriteCapacityChangedEventArgs e)
        {
            System.EventHandler<BufferingWriteCapacityChangedEventArgs> eventDelegate = BufferingWriteCapacityChangedInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e.ToBridge());
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        #endregion

        #region FrameRateRefreshedEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnFrameRateRefreshed(object sender, Lantedor.Sdk.Media.FrameRateRefreshedEventArgs e)
        {
            System.EventHandler<FrameRateRefreshedEventArgs> eventDelegate = FrameRateRefreshedInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e.ToBridge());
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        #endregion

        #region FrameRenderedEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnFrameRendered(object sender, Lantedor.Sdk.Media.FrameRenderedEventArgs e)
        {
            System.EventHandler<FrameRenderedEventArgs> eventDelegate = FrameRenderedInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e.ToBridge());
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        #endregion

        #region IpSourceRefreshedEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnIpSourceRefreshed(object sender, Lantedor.Sdk.Media.IpSourceRefreshedEventArgs e)
        {
            System.EventHandler<IpSourceRefreshedEventArgs> eventDelegate = IpSourceRefreshedInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e.ToBridge());
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        #endregion

        #region LiveCachingDisabledEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnLiveCachingDisabled(object sender, EventArgs e)
        {
            System.EventHandler eventDelegate = LiveCachingDisabledInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    // A plain EventArgs has no public counterpart, so it is passed on unchanged.
                    // Only the sender is swapped.
                    eventDelegate(this, e);
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e);
                }
            }
        }

        #endregion

        #region LivePlaybackModeToggledEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnLivePlaybackModeToggled(object sender, EventArgs e)
        {
            System.EventHandler eventDelegate = LivePlaybackModeToggledInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e);
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e);
                }
            }
        }

        #endregion

        #region MulticastIpSourceRefreshedEventHandler

        /// <summary>
        /// Same forwarding as OnIpSourceRefreshed, but it reads MulticastIpSourceRefreshedInternal,
        /// so only multicast subscribers are called.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void OnMulticastIpSourceRefreshed(object sender, Lantedor.Sdk.Media.IpSourceRefreshedEventArgs e)
        {
            System.EventHandler<IpSourceRefreshedEventArgs> eventDelegate = MulticastIpSourceRefreshedInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e.ToBridge());
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        #endregion

        #region NetworkTransportChangedEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnNetworkTransportChanged(object sender, EventArgs e)
        {
            System.EventHandler eventDelegate = NetworkTransportChangedInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e);
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e);
                }
            }
        }

        #endregion

        #region PlaybackSequenceListRetrievedEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnPlaybackSequenceListRetrieved(object sender, EventArgs e)
        {
            System.EventHandler eventDelegate = PlaybackSequenceListRetrievedInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e);
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e);
                }
            }
        }

        #endregion

        #region PlayerStateChangedEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnPlayerStateChanged(object sender, Lantedor.Sdk.Media.PlayerStateChangedEventArgs e)
        {
            System.EventHandler<PlayerStateChangedEventArgs> eventDelegate = PlayerStateChangedInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e.ToBridge());
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        #endregion

        #region PlayOutBufferCacheNotBigEnoughEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnPlayOutBufferCacheNotBigEnough(object sender, EventArgs e)
        {
            System.EventHandler eventDelegate = PlayOutBufferCacheNotBigEnoughInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e);
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e);
                }
            }
        }

        #endregion

        #region PlayOutBufferCacheOverflowEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnPlayOutBufferCacheOverflow(object sender, EventArgs e)
        {
            System.EventHandler eventDelegate = PlayOutBufferCacheOverflowInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e);
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e);
                }
            }
        }

        #endregion

        #region RtpPacketsLostRefreshedEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnRtpPacketsLostRefreshed(object sender, Lantedor.Sdk.Media.RtpPacketsLostRefreshedEventArgs e)
        {
            System.EventHandler<RtpPacketsLostRefreshedEventArgs> eventDelegate = RtpPacketsLostRefreshedInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e.ToBridge());
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        #endregion

        #region StartedEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnStarted(object sender, EventArgs e)
        {
            System.EventHandler eventDelegate = StartedInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e);
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e);
                }
            }
        }

        #endregion

        #region StartedSinceRefreshedEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnStartedSinceRefreshed(object sender, Lantedor.Sdk.Media.StartedSinceRefreshedEventArgs e)
        {
            System.EventHandler<StartedSinceRefreshedEventArgs> eventDelegate = StartedSinceRefreshedInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e.ToBridge());
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        #endregion

        #region StoppedEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnStopped(object sender, EventArgs e)
        {
            System.EventHandler eventDelegate = StoppedInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e);
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e);
                }
            }
        }

        #endregion

        #region SwitchedFromLiveCacheToPlaybackCacheEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnSwitchedFromLiveCacheToPlaybackCache(object sender, EventArgs e)
        {
            System.EventHandler eventDelegate = SwitchedFromLiveCacheToPlaybackCacheInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e);
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e);
                }
            }
        }

        #endregion

        #region UnhandledExceptionEventHandler

        /// <summary>
        /// Forwards the wrapped player's unhandled errors. If no public handler is attached, the
        /// wrapped event is not hooked at all, and this class reports nothing.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            System.UnhandledExceptionEventHandler eventDelegate = UnhandledExceptionInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    // UnhandledExceptionEventArgs is a framework type and goes to subscribers
                    // unchanged. The exception it carries is not wrapped in
                    // Lantedor.Sdk.Bridge.SdkException the way exceptions from member calls are.
                    eventDelegate(this, e);
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e);
                }
            }
        }

        #endregion

        #region VideoDimensionRefreshedEventHandler

        [System.Diagnostics.DebuggerStepThrough]
        private void OnVideoDimensionRefreshed(object sender, Lantedor.Sdk.Media.VideoDimensionRefreshedEventArgs e)
        {
            System.EventHandler<VideoDimensionRefreshedEventArgs> eventDelegate = VideoDimensionRefreshedInternal;

            if (eventDelegate != null)
            {
                if (ReferenceEquals(sender, MediaPlayerInstance))
                {
                    eventDelegate(this, e.ToBridge());
                }
                else
                {
                    eventDelegate(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        #endregion
        #endregion
        #region Lantedor.Sdk.Media.MediaPlayer
        /// <summary>
        /// Gets or sets the root directory of the location where the cache(s) should be saved on disk. Default cache is located on the system disk which may cause problem. It is suggested to change this property to avoid unlimited cache size on the system disk.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Setter of this property should be called before any instance of MediaPlayer is created.
        /// MediaPlayer uses the cache location for both type of Cache: Playback and Live.
        /// The images caching feature of the MediaPlayer works in P2P, which give the cache location no incidence on this feature.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public static string CacheRootLocation
        {
            get
            {
                // A static property, forwarded to the wrapped type's static property, so one value
                // is shared by every player in the process. Only Lantedor.Sdk.SdkException is
                // translated. The original goes into the new exception, and any other exception
                // type propagates as thrown.
                try
                {
                    return Lantedor.Sdk.Media.MediaPlayer.CacheRootLocation;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    // Translating the exception keeps internal exception types out of the public
                    // surface. Callers only need to catch Lantedor.Sdk.Bridge.SdkException.
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    // The setter is also static and affects every player. Its documentation asks
                    // for it to be set before any MediaPlayer instance is created.
                    Lantedor.Sdk.Media.MediaPlayer.CacheRootLocation = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the disk space cache limit of all MediaPlayer. There is only one disk for all medias played through MediaPlayer and for its internal storage. Not to confuse with internal Playback &amp; Live size buffer. Changing this property will have no impact on existing player.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The default maximum cache size is 1GB. It can be change at any time, but it will only take effect on MediaPlayers that will be initialized after.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public static long MaximumCacheSize
        {
            get
            {
                try
                {
                    // Shared by all players. A new value is documented to apply only to players
                    // initialized afterwards.
                    return Lantedor.Sdk.Media.MediaPlayer.MaximumCacheSize;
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
                    // The value is a long and is passed on without range checks here. Any limit is
                    // enforced by the wrapped type, and its SdkException is translated below.
                    Lantedor.Sdk.Media.MediaPlayer.MaximumCacheSize = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or set the PlayOutBufferCache. This property allows you to set a desired play out buffer cache. This will help the MediaPlayer to play smoothly with a lag to avoid freezing.
        /// </summary>
        /// <remarks>
        /// <para>
        /// You must adjust the value of the Play Out Buffer cache to the network and computer configuration. The smaller the Play Out Buffer cache is the less responsive the video in MediaPlayer will be when you play live. There is no rule that can be applied to set the Play Out Buffer Cache for all case. 2 seconds seems to be a good start.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        public static TimeSpan PlayOutBufferCache
        {
            get
            {
                try
                {
                    // A process-wide TimeSpan shared by all players. Zero or negative values are
                    // not checked here and go straight to the wrapped type.
                    return Lantedor.Sdk.Media.MediaPlayer.PlayOutBufferCache;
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
                    Lantedor.Sdk.Media.MediaPlayer.PlayOutBufferCache = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the refreshing bit rate of a file being played expressed in Mbps.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property returns the bit rate of the media data throughout the network. You can listen to the change of value of the bit rate through the property.<br />
        /// This value however does not represent the bit rate of the received media on your computer, but in fact the amount of data you receive between Lantedor Security Center and the MediaPlayer. This value will still be accurate during pauses.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public double BitRate
        {
            get
            {
                try
                {
                    return MediaPlayerInstance.BitRate;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the error details when underlying SDK layer cannot handle the current state the player is in.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The error details will not be attached to an exception that must be managed. In any unrecoverable issue, the player is stopped.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public ErrorDetails ErrorDetails
        {
            get
            {
                // A null from the wrapped player comes back as null instead of being passed to
                // ToBridge. Only a non-null value is converted.
                if (MediaPlayerInstance.ErrorDetails == null) { return null; }

                try
                {
                    // Converted on every read, so each call returns a fresh public object rather
                    // than a cached one.
                    return MediaPlayerInstance.ErrorDetails.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the capabilities of this player in term of event actions.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property must be used to determine what actions are authorized with this player. Each action are determined after a player is initialized and can't certainly not be modified.
        /// It must be used and resolved before triggering an action based on an user event or launching a sequence of play.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public EventCapabilities EventCapabilities
        {
            get
            {
                try
                {
                    // Converted on every read. No null check is made before ToBridge, unlike
                    // ErrorDetails, so whatever ToBridge does with null applies here.
                    return MediaPlayerInstance.EventCapabilities.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the capabilities of this player in term of features.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property must be used to determine what features are authorized with this player. Each features are determined after a player is initialized and can't certainly not be modified.
        /// It must be used and resolved before using any features especially not to use Forward play in streaming player.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public FeatureCapabilities FeatureCapabilities
        {
            get
            {
                try
                {
                    // Converted on every read, with no null check before ToBridge.
                    return MediaPlayerInstance.FeatureCapabilities.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the video will be rendered to fit the surface of the rendered container.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Set this value to true to adjust the dimension of the video to be streched inside the view port. The default value is false.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public bool FillRenderedVideoContainer
        {
            get
            {
                try
                {
                    return MediaPlayerInstance.FillRenderedVideoContainer;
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
                    // Forwarded as is. The wrapped player decides when the fill mode takes effect.
                    MediaPlayerInstance.FillRenderedVideoContainer = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the refreshing frame rate of a file being played expressed in frame per seconds.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This value does not represent the framerate being inside the camera and sent through the network to the MediaPlayer.
        /// Instead this property returns the real framerate of the rendered images. That's why the value can't truly represent the speed of play. <br /> 
        /// For example, if you play at 4x speed, you would expect FrameRate to be 30 if the camera is streaming at 7.5 par second. However, the frame rate will still be 7.5 because not more frames can be generated by the camera.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public double FrameRate
        {
            get
            {
                try
                {
                    return MediaPlayerInstance.FrameRate;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the Current IPEndPoint used to initialize the current stream player.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The get of this property returns the direct current IPEndPoint to play the stream. This access could be done only for the NetworkTransport.Udp configuration.
        /// </para>
        /// <para>
        /// For Unidirectional connection not Live stream Caching, this property must be used after an OnIpSourceRefreshed event to configure the playback mode.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public IPEndPoint IpSource
        {
            get
            {
                try
                {
                    // The IPEndPoint is returned as the wrapped player gives it, with no
                    // conversion.
                    return MediaPlayerInstance.IpSource;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the audio track of the live video stream is enabled.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The audio track received will be played.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public bool IsAudioEnabled
        {
            get
            {
                try
                {
                    return MediaPlayerInstance.IsAudioEnabled;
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
                    MediaPlayerInstance.IsAudioEnabled = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the player is playing live stream only.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If the event OnLiveCachingDisabled is triggered, this property has definitively been set to false.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public bool IsLiveCachingEnabled
        {
            get
            {
                try
                {
                    return MediaPlayerInstance.IsLiveCachingEnabled;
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
                    // Forwarded as is. Once LiveCachingDisabled has been raised, the documentation
                    // says the wrapped player keeps this false.
                    MediaPlayerInstance.IsLiveCachingEnabled = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets whether the player is playing in loop.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The Seek or/and Rewind must be used in consequence of the video track player.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public bool IsLooping
        {
            get
            {
                try
                {
                    return MediaPlayerInstance.IsLooping;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets whether the player is streaming live or pre-buffered live video.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This value indicates that the streamed data from the server relate to live videos.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public bool IsPlayingLiveStream
        {
            get
            {
                try
                {
                    return MediaPlayerInstance.IsPlayingLiveStream;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the time of the last rendered frame.
        /// </summary>
        /// <remarks>
        /// <para>
        /// During Playback mode, this time value gives the exact time of the last rendered frame. In BiDirectional mode, this time give the approximate time of the last rendered frame. <br />
        /// In Live mode, this value has no meaning.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public DateTime LastRenderedFrameTime
        {
            get
            {
                try
                {
                    return MediaPlayerInstance.LastRenderedFrameTime;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the Current Multicast IPEndPont used to initialize the current stream player.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The get of this property returns the direct current MulticastIPEndPoint to play the stream. This access could be done only for the NetworkTransport.Multicast configuration.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public IPEndPoint MulticastIpSource
        {
            get
            {
                try
                {
                    return MediaPlayerInstance.MulticastIpSource;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the network protocol type. You can force the player to use Tcp in the uri clickonce by adding after "BestEffort" : ";Tcp". For example, livetcp://192.168.1.18:1236/{E7F403E2-7DB2-4C45-BB57-6E26F5899125}?BestEffort;Tcp.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The default mode for the Media Player is BestEffort.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public NetworkTransport NetworkTransport
        {
            get
            {
                try
                {
                    // Converted from the internal value to the public NetworkTransport on every
                    // read.
                    return MediaPlayerInstance.NetworkTransport.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the number of Rtp packets lost.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Error correction is made by the Video Client through Dvrp TCP/IP communication protocol to track specifically which frames are lost<br />
        /// It helps the media player to avoid generating blank or black frames instead.<br />
        /// To antialias the process to generate video the client will keep the last previous video frame.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public uint PacketsLost
        {
            get
            {
                try
                {
                    // An unsigned count, returned without conversion.
                    return MediaPlayerInstance.PacketsLost;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the sequences of video ready to be read, immediately after creating the media player instance. As value, this property only accepts a sequence sorted by date time on the timeline.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Set a value to this property if you want the media player to switch automatically to a new video after receiving the end of stream.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public List<DateTimeRange> PlaybackSequencesList
        {
            get
            {
                // Null stays null. A non-null list is converted, so the caller gets a separate
                // public list rather than the wrapped player's own list.
                if (MediaPlayerInstance.PlaybackSequencesList == null) { return null; }

                try
                {
                    return MediaPlayerInstance.PlaybackSequencesList.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the video feed playback speed.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This allow to control the image per second rendered in real time. The maximum value that can be reach is dependent of the hardware installed in the computer. Please refer to the FrameRate property of MediaPlayer for more information about the actual displayed framerate.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public PlaySpeed PlaySpeed
        {
            get
            {
                try
                {
                    // The getter converts to the public PlaySpeed. The setter converts back with
                    // ToInternal before assigning.
                    return MediaPlayerInstance.PlaySpeed.ToBridge();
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
                    // The conversion runs inside the try, but it is not a call on the wrapped
                    // player. Only an SdkException thrown by ToInternal or by the assignment is
                    // translated.
                    MediaPlayerInstance.PlaySpeed = value.ToInternal();
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the rendered video dimension in pixels.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Sometimes video are distorted due to the aspect resolution ratio used by the camera manufacturer.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public System.Windows.Size RenderingDimension
        {
            get
            {
                try
                {
                    // System.Windows.Size is a framework struct, so it is returned without
                    // conversion.
                    return MediaPlayerInstance.RenderingDimension;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the refreshing number of minutes since the MediaPlayer is started. The state of the MediaPlayer must be PlayerState.Playing to be able to read this value.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Not to be confused with the LastRenderedFrameTime property.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public DateTime StartedSince
        {
            get
            {
                try
                {
                    return MediaPlayerInstance.StartedSince;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the current state of the player.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This gives player state information based on which events or user interface must be updated.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public PlayerState State
        {
            get
            {
                try
                {
                    // Converted to the public PlayerState on every read.
                    return MediaPlayerInstance.State.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the capabilities of this player in term of statistics.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property must be used to determine what statistics can be potentially retrieved with this player. Each statistics are determined after a player is initialized and can't certainly not be modified.
        /// It must be used and resolved before using the statistics related property of this media player.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public StatisticsCapabilities StatisticsCapabilities
        {
            get
            {
                try
                {
                    // Converted on every read, with no null check before ToBridge.
                    return MediaPlayerInstance.StatisticsCapabilities.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the stream dimension in pixels.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Sometimes video are distorted due to the aspect resolution ratio used by the camera manufacturer.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public System.Windows.Size StreamDimension
        {
            get
            {
                try
                {
                    return MediaPlayerInstance.StreamDimension;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the totale archive that indicates how long is the video that can be played before playback buffer cache is full.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This refresh the internal value every second to keep the value as accurate as possible.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public DateTimeRange TimeLineRange
        {
            get
            {
                // Null stays null. Otherwise a converted copy of the range is returned.
                if (MediaPlayerInstance.TimeLineRange == null) { return null; }

                try
                {
                    return MediaPlayerInstance.TimeLineRange.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the rendered video container size in pixel as a Size structure.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This value represents the current calculated displayed size when the MediaPlayer is a usercontrol of the developer and its render is through SurfaceSource (WPF only). The property will return (0,0) if the media player is not to be used with surface source. This property is accessed internally to get the media player size, not exposed in the app.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        public System.Windows.Size ViewSize
        {
            get
            {
                try
                {
                    return MediaPlayerInstance.ViewSize;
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
                    // Forwarded as is.
                    MediaPlayerInstance.ViewSize = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Cleans up the static resources associated with loading media data. It should be called when the application is shutting down. Be aware that all MediaPlayer will be invalid.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This allows to clean up static resources for media data SDK. The resources can be reloaded automatically on demand.
        /// </para>
        /// </remarks>
        /// <threadsafety static="true" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public static void CleanUpStaticResources()
        {
            try
            {
                // A static call that affects every player in the process. Its documentation says
                // all MediaPlayer instances become invalid afterwards.
                Lantedor.Sdk.Media.MediaPlayer.CleanUpStaticResources();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Clears the view window of the MediaPlayer. Does nothing if view window is undefined.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The method clears the rendering view of the player using the standard GDI function GdiFlush().
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void ClearViewWindow()
        {
            try
            {
                // Forwarded directly. The wrapped player handles the case where no view window is
                // set.
                MediaPlayerInstance.ClearViewWindow();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Gets all yet buffered time ranges of the current video, independently of the current playing position.
        /// </summary>
        /// <remarks>
        /// <para>
        /// As the player receives the data, the list is populated with the data's time range. The returned list cannot be modified.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public List<DateTimeRange> GetBufferBoundaries()
        {
            try
            {
                var ret0 = MediaPlayerInstance.GetBufferBoundaries();
                // A null list from the wrapped player stays null. Otherwise the boundaries are
                // converted to public DateTimeRange items in a new list.
                return ReferenceEquals(ret0, null) ? null : ret0.ToBridge();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Gets the loop range used if the player is playing in loop mode.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If this property must be properly set with the expected times if the player is playing in loop.<br />
        /// If the player IsLooping property is false, this method has no meaning.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void GetLoopRange(out DateTime startTime, out DateTime endTime)
        {
            try
            {
                // The out parameters are assigned by the wrapped call. If it throws, the caller
                // gets the translated exception and the out values are never used.
                MediaPlayerInstance.GetLoopRange(out startTime, out endTime);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Gets the Playback Audit Report generated by MediaPlayer to determine time average to switch from one video to the next one.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This report can be retrieved at any times after a MediaPlayer has been initialized in any modes.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public PlaybackAuditReport GetPlaybackAuditReport()
        {
            try
            {
                var ret0 = MediaPlayerInstance.GetPlaybackAuditReport();
                // A null report stays null. Otherwise it is converted to the public
                // PlaybackAuditReport.
                return ReferenceEquals(ret0, null) ? null : ret0.ToBridge();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Initializes a Media Player to play a media video from a camera.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Once initialized, the player must not be reused with another camera or with any other media to play. To play to another video with the same camera, use PlayArchive or PlayLive.
        /// </para>
        /// <para>
        /// The Video that should be play must be definied first in the sequence list. This information can be retraived with the respective Camera instance.
        /// Before calling this method, the MediaPlayer needs StreamingType to created using the right type of SDK engine. Please call first the method PreInitialize if the Engine doesn't support the StreamginType for which the MediaPlayer is going to be initialized for.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void Initialize(Lantedor.Sdk.Bridge.IEngine sdkEngine, Guid cameraGuid)
        {
            try
            {
                // The engine is converted with ToInternal before forwarding. The camera Guid is
                // passed unchanged, and Guid.Empty gets no special handling here.
                MediaPlayerInstance.Initialize(sdkEngine.ToInternal(), cameraGuid);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Initializes a Media Player to play a media video from a camera using the default sdk engine.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method has the same behavior than the method Initialize(Engine sdkEngine, Guid cameraGuid) using the default sdk engine.
        /// Even when you are using this method, it is recommended that you use the Initialize(Engine sdkEngine, Guid cameraGuid) method when you have to play videos from multiple systems.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void Initialize(Guid cameraGuid)
        {
            try
            {
                // Uses the wrapped player's default engine, so no engine conversion is needed.
                MediaPlayerInstance.Initialize(cameraGuid);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Initializes a Media Player to play a media video from a camera using a specific Network Card.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Once initialized, the player must not be reused with another camera or with any other media to play. To play to another video with the same camera, use PlayArchive or PlayLive.
        /// </para>
        /// <para>
        /// The Video that should be play must be definied first in the sequence list. This information can be retraived with the respective Camera instance.
        /// Before calling this method, the MediaPlayer needs StreamingType to created using the right type of SDK engine. Please call first the method PreInitialize if the Engine doesn't support the StreamginType for which the MediaPlayer is going to be initialized for.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void Initialize(Lantedor.Sdk.Bridge.IEngine sdkEngine, Guid cameraGuid, Lantedor.Sdk.Bridge.StreamingType streamingType, Guid clientSubnet, PhysicalAddress networkAdapterBinding, IEnumerable<Guid> playbackVideoSources)
        {
            try
            {
                // The engine and streaming type are converted to their internal forms. The subnet
                // Guid, network adapter address and source list are forwarded as given, null
                // included.
                MediaPlayerInstance.Initialize(sdkEngine.ToInternal(), cameraGuid, streamingType.ToInternal(), clientSubnet, networkAdapterBinding, playbackVideoSources);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Initialize the player with the pre-determined PlaySpeed to start playing in live streaming.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The method uses smart caching that is live or live/playback buffering depending on the device capabilities.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void Initialize(Lantedor.Sdk.Bridge.IEngine sdkEngine, Guid cameraGuid, Lantedor.Sdk.Bridge.StreamingType streamingType)
        {
            try
            {
                // Converts the engine and streaming type. The remaining choices are left to the
                // wrapped player's overload.
                MediaPlayerInstance.Initialize(sdkEngine.ToInternal(), cameraGuid, streamingType.ToInternal());
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Initializes a Media Player to play a media video in all its modes.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The guid of the target camera determines the one and only server to which the live video will be streamed from. When there is no video source available or active, the assumption is made that the client is in a remote subnet, and the live video will end up being redirected.
        /// </para>
        /// <para>
        /// The Video that should be play must be definied first in the sequence list. This information can be retraived with the respective Camera instance.
        /// Before calling this method, the MediaPlayer needs StreamingType to created using the right type of SDK engine. Please call first the method PreInitialize if the Engine doesn't support the StreamginType for which the MediaPlayer is going to be initialized for.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void Initialize(Lantedor.Sdk.Bridge.IEngine sdkEngine, Guid cameraGuid, Lantedor.Sdk.Bridge.StreamingType streamingType, Guid clientSubnet)
        {
            try
            {
                // Same conversions as the other overloads. clientSubnet is passed unchanged.
                MediaPlayerInstance.Initialize(sdkEngine.ToInternal(), cameraGuid, streamingType.ToInternal(), clientSubnet);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Initializes a Media Player to play a media video from a camera using a specific Network Card.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Once initialized, the player must not be reused with another camera or with any other media to play. To play to another video with the same camera, use PlayArchive or PlayLive.
        /// </para>
        /// <para>
        /// The Video that should be play must be definied first in the sequence list. This information can be retraived with the respective Camera instance.
        /// Before calling this method, the MediaPlayer needs StreamingType to created using the right type of SDK engine. Please call first the method PreInitialize if the Engine doesn't support the StreamginType for which the MediaPlayer is going to be initialized for.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void Initialize(Lantedor.Sdk.Bridge.IEngine sdkEngine, Guid cameraGuid, Lantedor.Sdk.Bridge.StreamingType streamingType, Guid clientSubnet, PhysicalAddress networkAdapterBinding)
        {
            try
            {
                // Same conversions. networkAdapterBinding is forwarded as given, null included.
                MediaPlayerInstance.Initialize(sdkEngine.ToInternal(), cameraGuid, streamingType.ToInternal(), clientSubnet, networkAdapterBinding);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Attempts to open a file using the full path file name.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method returns immediately. To begin playing the movie, use PlayFile(). <br />
        /// It cannot be used with any other type of open. PlayMovie and OpenMovie methods cannot be called in the same player.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void OpenFile(string fileName)
        {
            try
            {
                // The path is forwarded unchanged. Its documentation says the call returns at once
                // and PlayFile must follow to start playback.
                MediaPlayerInstance.OpenFile(fileName);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Pauses the player.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Default PlaySpeed will be the same as it was before stopping.<br />
        /// Use ResumePlaying() to resume the play back.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void Pause()
        {
            try
            {
                // Forwarded directly. Use ResumePlaying to continue.
                MediaPlayerInstance.Pause();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Instructs the MediaPlayer to play a playback video from the specific timeline.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method will go into the cache or contact the server in order to play back video in near real time. Use the SeekTime property to determine the time in the XrayTimeRanges from where you want to start playing movie.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void PlayArchive(DateTime seekTime)
        {
            try
            {
                // The seek time is forwarded unchanged. No conversion or range check is done here.
                MediaPlayerInstance.PlayArchive(seekTime);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Instructs the MediaPlayer to start playing the file opened with OpenFile<br />
        /// </summary>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void PlayFile()
        {
            try
            {
                // Plays the file opened by OpenFile. The wrapper does not check that OpenFile was
                // called first.
                MediaPlayerInstance.PlayFile();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Instructs the MediaPlayer to play the live video.
        /// </summary>
        /// <remarks>
        /// <para>
        /// You can always use this method to know to reset the MediaPlayer into live mode after it letting it in Archive mode.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void PlayLive()
        {
            try
            {
                // Forwarded directly. The wrapped player handles switching back from archive mode.
                MediaPlayerInstance.PlayLive();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Instructs the MediaPlayer to play the next video that at the next frame. The player is pausing afterward.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Since each frame of the recorded video has a time stamp assigned to it, (the time at which that frame was captured,) this method will play the next frame in the sequence. That time stamp could be found from Lantedor.Sdk.Media.MediaPlayer.LastRenderedFrameTime method.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void PlayNextFrame()
        {
            try
            {
                MediaPlayerInstance.PlayNextFrame();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Instructs the MediaPlayer to play the video frame before the current frame. The player is pausing afterward.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Since each frame of the recorded video has a time stamp assigned to it, (the time at which that frame was captured,) this method will play previous the current frame in the sequence.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void PlayPreviousFrame()
        {
            try
            {
                MediaPlayerInstance.PlayPreviousFrame();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Pre-Initialize connection to the camera with the streaming type configured.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Doing only the preinitializing step will inform to the server that session has been opened to stream. This method is a prerequisit to send the request for a new streaming type for the current video stream.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void PreInitialize(Lantedor.Sdk.Bridge.IEngine sdkEngine, Lantedor.Sdk.Bridge.StreamingType streamingType)
        {
            try
            {
                // Converts the engine and streaming type before forwarding.
                MediaPlayerInstance.PreInitialize(sdkEngine.ToInternal(), streamingType.ToInternal());
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Pre-Initialize connection to the camera with the default streaming type.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Doing only the preinitialization step will inform to the server that session has been opened to stream. This method is a prerequisit to send the request for a new streaming type for the current video stream.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void PreInitialize(Lantedor.Sdk.Bridge.IEngine sdkEngine)
        {
            try
            {
                // Converts only the engine. The wrapped player picks the streaming type.
                MediaPlayerInstance.PreInitialize(sdkEngine.ToInternal());
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Pre-Initialize connection to the camera with the streaming type configured using a specific Network Card.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Doing only the preinitialization step will inform to the server that session has been opened to stream. This method is a prerequisit to send the request for a new streaming type for the current video stream.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void PreInitialize(Lantedor.Sdk.Bridge.IEngine sdkEngine, Lantedor.Sdk.Bridge.StreamingType streamingType, Guid clientSubnet)
        {
            try
            {
                // Converts the engine and streaming type. clientSubnet is passed unchanged.
                MediaPlayerInstance.PreInitialize(sdkEngine.ToInternal(), streamingType.ToInternal(), clientSubnet);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Pre-Initialize connection to the camera with the streaming type configured using a specific Network Card.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Doing only the preinitialization step will inform to the server that session has been opened to stream. This method is a prerequisit to send the request for a new streaming type for the current video stream.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void PreInitialize(Lantedor.Sdk.Bridge.IEngine sdkEngine, Lantedor.Sdk.Bridge.StreamingType streamingType, Guid clientSubnet, PhysicalAddress networkAdapterBinding)
        {
            try
            {
                // Same conversions. The adapter address is forwarded as given, null included.
                MediaPlayerInstance.PreInitialize(sdkEngine.ToInternal(), streamingType.ToInternal(), clientSubnet, networkAdapterBinding);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Configures the following video in a chain of video to use a specific streaming and network configuration.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method is useful when you want to make a continuous playback of sequence video using different network configuration for each video.<br />
        /// For each state changes, always make sure the video is properly buffered to avoid purge cache of the oncoming video. This event must be pass before switching to the next video. Listen to the event SwitchedFromLiveCacheToPlaybackCache that must occurs before switching from a live video to the oncoming video.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void PrepareNextVideoInSequence(Lantedor.Sdk.Bridge.IEngine sdkEngine, Guid cameraGuid, Guid clientSubnet, Lantedor.Sdk.Bridge.StreamingType streamingType, PhysicalAddress networkAdapterBinding)
        {
            try
            {
                // The parameter order differs from Initialize: clientSubnet comes before
                // streamingType, in both this method and the wrapped call.
                MediaPlayerInstance.PrepareNextVideoInSequence(sdkEngine.ToInternal(), cameraGuid, clientSubnet, streamingType.ToInternal(), networkAdapterBinding);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Remove the current playback loop.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If the player was not in loop mode, this method has no effect.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void RemoveLoop()
        {
            try
            {
                // Forwarded directly. Calling it when no loop is set is documented to have no
                // effect.
                MediaPlayerInstance.RemoveLoop();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Resume the May Media Player to play as it was.
        /// </summary>
        /// <remarks>
        /// <para>
        /// PlaySpeed will be the same as it was before pausing.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void ResumePlaying()
        {
            try
            {
                // Forwarded directly. The play speed in effect before Pause is kept by the wrapped
                // player.
                MediaPlayerInstance.ResumePlaying();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Instructs the MediaPlayer to go back in time of 10 seconds.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method has no effect if the MediaPlayer is playing Live.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void Rewind()
        {
            try
            {
                // The parameterless overload uses the wrapped player's own rewind step.
                MediaPlayerInstance.Rewind();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Instructs the MediaPlayer to go back at the specified time.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method has no effect if the MediaPlayer is playing Live.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void Rewind(DateTime seekTime)
        {
            try
            {
                // The target time is forwarded unchanged.
                MediaPlayerInstance.Rewind(seekTime);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Seeks the media playback to the specified time.
        /// </summary>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void Seek(DateTime seekStartTime)
        {
            try
            {
                // The seek time is forwarded unchanged, with no range check here.
                MediaPlayerInstance.Seek(seekStartTime);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Set the loop range to be used if the player is playing in loop mode.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If IsLooping is set to true this method has no meaning. <br />
        /// If the start time of the player is out of boundss and if the IsLooping property is true, the loop mode can not be set. <br />
        /// If the end time is less relative to the start time, the loop range will be not considered by the duration console.<br />
        /// Make sure that the start time is always superior in regards to the end time.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void SetLoopRange(DateTime startTime, DateTime endTime)
        {
            try
            {
                // The two times are forwarded as given. Their order is not checked here.
                MediaPlayerInstance.SetLoopRange(startTime, endTime);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Defines a view for an offscreen device accessed by the MediaPlayer.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If it is not done when the media player is asked to start, the call may fail. This method takes coordinates relative to the parent window. To properly position the view window for a media player usercontrol belonging to WPF panel, after a MediaPlayerInstance.Initialize, use the construct: Point p= this.Container.PointToScreen(new Point(0, 0));then call the method SetViewWindow(int left, int top, int width, int height) with the appropriate values.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void SetViewWindow(int left, int top, int width, int height)
        {
            try
            {
                // Coordinates and sizes are forwarded as ints without validation. Zero or negative
                // values are left to the wrapped player.
                MediaPlayerInstance.SetViewWindow(left, top, width, height);
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Shows a special overlay inside the rendering view.
        /// </summary>
        /// <remarks>
        /// <para>
        /// By default, no overlay will be shown.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void ShowSpecialOverlay(OverlayType overlayType)
        {
            try
            {
                // The overlay type is converted to its internal form first.
                MediaPlayerInstance.ShowSpecialOverlay(overlayType.ToInternal());
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Takes a snapshot of the current player image. Depending on the state of the MediaPlayer's configuration and auditor, the operation may prove to be successful or not. In order to get a snapshot of the current player image, the produce becomes asynchonous.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The produced SnapShot on a Thread different of the calling one.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public System.Drawing.Bitmap SnapShot(int width, int height, bool writeDateTime, string additionnalData)
        {
            try
            {
                // The bitmap is returned exactly as the wrapped player produced it, with no
                // conversion. Both branches of the conditional return the same reference, so null
                // stays null.
                var ret0 = MediaPlayerInstance.SnapShot(width, height, writeDateTime, additionnalData);
                return ReferenceEquals(ret0, null) ? null : ret0;
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Takes a snapshot of the current player image. Depending on the state of the MediaPlayer's configuration and auditor, the operation may prove to be successful or not. In order to get a snapshot of the current player image, the produce becomes asynchonous.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The produced SnapShot on a Thread different of the calling one.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public System.Drawing.Bitmap SnapShot(bool applyZoomToSnapShot, bool writeDateTime, string additionnalData)
        {
            try
            {
                // Same pass-through as the other overloads. The bitmap is not converted.
                var ret0 = MediaPlayerInstance.SnapShot(applyZoomToSnapShot, writeDateTime, additionnalData);
                return ReferenceEquals(ret0, null) ? null : ret0;
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Takes a snapshot of the current player image. Depending on the state of the MediaPlayer's configuration and auditor, the operation may prove to be successful or not. In order to get a snapshot of the current player image, the produce becomes asynchonous.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The produced SnapShot on a Thread different of the calling one.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public System.Drawing.Bitmap SnapShot()
        {
            try
            {
                // Pass-through, with null preserved.
                var ret0 = MediaPlayerInstance.SnapShot();
                return ReferenceEquals(ret0, null) ? null : ret0;
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Stops the playback of the video. The pause state is reset. The SeekTime and current LoopRange values are reset.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This restart will cause current file to be closed. As a result, this method of player should not be use between sequences of videos to play. In such case for sequence of video, please use the method PrepareNextVideoInSequence.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void Stop()
        {
            try
            {
                // Forwarded directly. Its documentation says the current file is closed and the
                // seek and loop values are reset.
                MediaPlayerInstance.Stop();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// MediaPlayer switches to next video in sequence while conserving the last frame of the video media already played. PrepareNextVideoInSequence must be called prior to this method.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method will have no effect if the MediaPlayer hasn't a next video in sequence to play.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void SwitchToNextVideoInSequence()
        {
            try
            {
                // Forwarded directly. Its documentation says PrepareNextVideoInSequence must have
                // been called before this.
                MediaPlayerInstance.SwitchToNextVideoInSequence();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Performs the inner initialization required by the visual elements found on user controls.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Represent the implementation of the InitializeComponent method of all standard added visual element on the user control of media player.<br />
        /// In term of design framework that is WPF and WindowsForm that allow to embed visual elements as user controls, InitializeComponent is a method used to initialize visual elements.
        /// </para>
        /// </remarks>
        /// <threadsafety static="false" instance="false" />
        [System.Diagnostics.DebuggerStepThrough]
        public void InitializeComponent()
        {
            try
            {
                MediaPlayerInstance.InitializeComponent();
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }
        #endregion

        #region Disposal

        ~MediaPlayer()
        {
            // Runs only when Dispose() was never called, because Dispose() suppresses
            // finalization. It passes false, so the wrapped player's Dispose is not called from
            // here.
            Dispose(false);
        }

        /// <summary>
        /// Detaches the player from the underlying player events and releases the underlying player.
        /// </summary>
        public void Dispose()
        {
            // Tears down first, then removes the object from the finalization queue. The finalizer
            // would find m_disposed already set and do nothing, so running it would only cost an
            // extra collection pass.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Shared by Dispose() and the finalizer. disposing is true only when called from
        /// Dispose(), and only that path releases the wrapped player. The finalizer path drops the
        /// event links and the reference. m_disposed turns every later call into a no-op, which
        /// matters because MediaPlayerInstance is null after the first pass.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                // Every forwarding handler is detached whether or not a public subscriber ever
                // caused it to be attached. This holds even when callers never unsubscribed.
                // Afterwards the wrapped player keeps no delegate that points back at this
                // wrapper, so it cannot keep the wrapper alive or raise events through it.
                MediaPlayerInstance.BitRateRefreshed -= OnBitRateRefreshed;
                MediaPlayerInstance.BufferingProgressChanged -= OnBufferingProgressChanged;
                MediaPlayerInstance.BufferingWriteCapacityChanged -= OnBufferingWriteCapacityChanged;
                MediaPlayerInstance.FrameRateRefreshed -= OnFrameRateRefreshed;
                MediaPlayerInstance.FrameRendered -= OnFrameRendered;
                MediaPlayerInstance.IpSourceRefreshed -= OnIpSourceRefreshed;
                MediaPlayerInstance.LiveCachingDisabled -= OnLiveCachingDisabled;
                MediaPlayerInstance.LivePlaybackModeToggled -= OnLivePlaybackModeToggled;
                MediaPlayerInstance.MulticastIpSourceRefreshed -= OnMulticastIpSourceRefreshed;
                MediaPlayerInstance.NetworkTransportChanged -= OnNetworkTransportChanged;
                MediaPlayerInstance.PlaybackSequenceListRetrieved -= OnPlaybackSequenceListRetrieved;
                MediaPlayerInstance.PlayerStateChanged -= OnPlayerStateChanged;
                MediaPlayerInstance.PlayOutBufferCacheNotBigEnough -= OnPlayOutBufferCacheNotBigEnough;
                MediaPlayerInstance.PlayOutBufferCacheOverflow -= OnPlayOutBufferCacheOverflow;
                MediaPlayerInstance.RtpPacketsLostRefreshed -= OnRtpPacketsLostRefreshed;
                MediaPlayerInstance.Started -= OnStarted;
                MediaPlayerInstance.StartedSinceRefreshed -= OnStartedSinceRefreshed;
                MediaPlayerInstance.Stopped -= OnStopped;
                MediaPlayerInstance.SwitchedFromLiveCacheToPlaybackCache -= OnSwitchedFromLiveCacheToPlaybackCache;
                MediaPlayerInstance.UnhandledException -= OnUnhandledException;
                MediaPlayerInstance.VideoDimensionRefreshed -= OnVideoDimensionRefreshed;

                // Only an explicit Dispose() releases the wrapped player. A wrapper that is only
                // finalized leaves the wrapped player undisposed.
                if (disposing)
                {
                    MediaPlayerInstance.Dispose();
                }

                // Cleared on both paths. After this, every member of the wrapper dereferences null
                // and throws NullReferenceException. That includes removing the last subscriber of
                // an event, because that step unhooks from MediaPlayerInstance. Hosts must finish
                // with the player before disposing it.
                MediaPlayerInstance = null;
                // Set only after all the steps above. If any of them throws before this line, the
                // flag stays false and MediaPlayerInstance is still set, so a later Dispose runs
                // the teardown again.
                m_disposed = true;
            }
        }

        #endregion
    }
}
