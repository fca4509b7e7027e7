/*
 * Declares the engine's instance events. Each field-like event is a compiler-made delegate field,
 * null until someone subscribes, that the engine raises from its other code. FrameDecoded instead
 * forwards subscriptions to the m_frameDecoded delegate, so its raising code reads that field. The
 * Video argument types are aliased so they win over same-named types from the imported namespaces.
 */
namespace Lantedor.Media.Extensions.Omnicast.Engine
{
    using System;
    using Lantedor.Media.CustomEventArgs;
    using Lantedor.Media.Engines.Player;
    using Lantedor.Media.Video;
    using ErrorEventArgs = Lantedor.Media.Video.ErrorEventArgs;
    using FrameDecodedEventArgs = Lantedor.Media.Video.FrameDecodedEventArgs;
    using FrameReceivedEventArgs = Lantedor.Media.Video.FrameReceivedEventArgs;

    /// <summary>
    /// The instance events that the other files of the class raise but none declares (from C on,
    /// after BufferingProgressChanged in OmnicastVideoPlayerEngine.cs), and the two that
    /// InvokeErrorOccured and InvokeReinitialize raise.
    /// </summary>
    internal partial class OmnicastVideoPlayerEngine : IVideoPlayerEngine
    {
        #region Instance Events

        /// <summary>
        /// Raisers must null-check field-like events such as this one, since with no subscribers
        /// the delegate is null.
        /// </summary>
        public event EventHandler<BufferingWriteCapacityChangedEventArgs> BufferingWriteCapacityChanged;

        public event EventHandler<BlockCameraUpdatedEventArgs> CameraBlockedStateRefreshed;

        public event EventHandler<EncodingTypeChangedEventArgs> EncodingTypeChanged;

        public event EventHandler<ErrorEventArgs> ErrorOccured;

        /// <summary>
        /// The subscriber takes ownership of each decoded frame; with none, InvokeFrameDecoded disposes it.
        /// </summary>
        public event EventHandler<FrameDecodedEventArgs> FrameDecoded
        {
            // Combining the same handler twice makes it run twice; remove takes out only its last
            // occurrence.
            add { m_frameDecoded += value; }
            remove { m_frameDecoded -= value; }
        }

        public event EventHandler<FrameRateRefreshedEventArgs> FrameRateRefreshed;

        /// <summary>
        /// FrameReceivedEventArgs here is the Lantedor.Media.Video type named by the alias above.
        /// </summary>
        public event EventHandler<FrameReceivedEventArgs> FrameReceived;

        public event EventHandler<IpSourceConflictDetectedEventArgs> IpSourceConflictDetected;

        public event EventHandler<IpSourceRefreshedEventArgs> IpSourceRefreshed;

        public event EventHandler LiveCachingDisabled;

        public event EventHandler LivePlaybackModeToggled;

        public event EventHandler<MediaAvailableChangedEventArgs> MediaAvailableChanged;

        public event EventHandler<MotionMapEventArgs> MotionDetected;

        /// <summary>
        /// Shares its argument type with IpSourceRefreshed, so one handler can serve both and tell
        /// them apart only by which event it was attached to.
        /// </summary>
        public event EventHandler<IpSourceRefreshedEventArgs> MulticastIpSourceRefreshed;

        public event EventHandler NetworkTransportChanged;

        public event EventHandler<PlaybackSequenceListRetrievedEventArgs> PlaybackSequenceListRetrieved;

        public event EventHandler PlayOutBufferCacheNotBigEnough;

        public event EventHandler PlayOutBufferCacheOverflow;

        public event EventHandler Reinitialize;

        public event EventHandler<RtpPacketsLostRefreshedEventArgs> RtpPacketsLostRefreshed;

        public event EventHandler Started;

        public event EventHandler<StartedSinceRefreshedEventArgs> StartedSinceRefreshed;

        public event EventHandler<PlayerStateChangedEventArgs> StateChanged;

        public event EventHandler Stopped;

        public event EventHandler SwitchedFromLiveCacheToPlaybackCache;

        /// <summary>
        /// Uses the System delegate, so handlers get an UnhandledExceptionEventArgs with
        /// ExceptionObject and IsTerminating rather than a typed exception.
        /// </summary>
        public event UnhandledExceptionEventHandler UnhandledException;

        #endregion Instance Events
    }
}
