using Lantedor.Sdk.Bridge;
using System;
using System.Collections.Generic;
using System.Linq;
using SdkGeneral = Lantedor.Sdk;
using SdkMedia = Lantedor.Sdk.Media;
using SdkNet = System.Net;

namespace Lantedor.Sdk.Media.Bridge
{
    using IEngine = Lantedor.Sdk.Bridge.IEngine;
    using SdkException = Lantedor.Sdk.Bridge.SdkException;
    using StreamingType = Lantedor.Sdk.Bridge.StreamingType;

    /// <summary>
    /// Represent the capability to perform playback operations.
    /// </summary>
    public abstract partial class VideoSourceFilterBase : IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets or sets the wrapped video source filter.
        /// </summary>
        protected internal SdkMedia.VideoSourceFilterBase VideoSourceFilterBaseInstance { get; protected set; }

        /// <summary>
        /// Gets or sets a flag indicating whether the player allows shared playback.
        /// </summary>
        /// <value>
        /// <c>true</c> To allow shared playback; Otherwise, <c>false</c>.
        /// </value>
        public bool AllowSharedPlayback
        {
            get
            {
                try
                {
                    // Each read goes straight to the wrapped filter. Nothing is cached in this
                    // wrapper, so two reads during playback can return different values.
                    return VideoSourceFilterBaseInstance.AllowSharedPlayback;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    // Only the toolkit's SdkException is rewrapped into the bridge SdkException,
                    // and the toolkit exception is passed to it. Any other exception passes
                    // through unchanged. That includes the NullReferenceException raised when no
                    // wrapped filter has been assigned. Every property and method below follows
                    // this same pattern.
                    throw new SdkException(sdkException);
                }
            }
            set
            {
                try
                {
                    // The value is forwarded as given, and this wrapper does no validation of its
                    // own.
                    VideoSourceFilterBaseInstance.AllowSharedPlayback = value;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Obtains the current bitrate of the received video.
        /// </summary>
        /// <returns>
        /// The bit rate in bit per second
        /// </returns>
        public double BitRate
        {
            get
            {
                try
                {
                    // The value is in bits per second, so a reading of 2000000 means about 2
                    // Mbit/s.
                    return VideoSourceFilterBaseInstance.BitRate;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets the dimension of the currently being played video.
        /// </summary>
        /// <value>
        /// The dimension.
        /// </value>
        public System.Windows.Size Dimension
        {
            get
            {
                try
                {
                    // System.Windows.Size comes from WindowsBase, so callers of this property need
                    // that assembly referenced even outside a WPF window.
                    return VideoSourceFilterBaseInstance.Dimension;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether smooth reverse playback is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if smooth reverse playback is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool EnableSmoothReversePlayback
        {
            get
            {
                try
                {
                    return VideoSourceFilterBaseInstance.EnableSmoothReversePlayback;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
            set
            {
                try
                {
                    VideoSourceFilterBaseInstance.EnableSmoothReversePlayback = value;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets the error details.
        /// </summary>
        /// <value>
        /// The error details.
        /// </value>
        public ErrorDetails ErrorDetails
        {
            get
            {
                // A null from the wrapped filter is returned as null rather than passed to
                // ToBridge. The property is read once for the test and again for the conversion,
                // and each read is a separate call into the wrapped filter.
                if (VideoSourceFilterBaseInstance.ErrorDetails == null)
                    return null;
                try
                {
                    return VideoSourceFilterBaseInstance.ErrorDetails.ToBridge();
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Obtains the current frame rate of the received video.
        /// </summary>
        /// <returns>
        /// The frame rate in frames per second
        /// </returns>
        public double FrameRate
        {
            get
            {
                try
                {
                    // The value is in frames per second. For example, 15.0 means roughly 66.7 ms
                    // between frames.
                    return VideoSourceFilterBaseInstance.FrameRate;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets the unicast IP source end point.
        /// </summary>
        public SdkNet.IPEndPoint IpSource
        {
            get
            {
                try
                {
                    // The endpoint object comes back from the wrapped filter without conversion.
                    // It is the unicast source, read independently of MulticastIpSource.
                    return VideoSourceFilterBaseInstance.IpSource;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the engine was initialized and ready to play a video.
        /// </summary>
        /// <value>
        /// <c>true</c>  If the engine is ready to play a video; otherwise <c>false</c>.
        /// </value>
        public bool IsEngineInitialized
        {
            get
            {
                try
                {
                    return VideoSourceFilterBaseInstance.IsEngineInitialized;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the live caching is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if [is live caching enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool IsLiveCachingEnabled
        {
            get
            {
                try
                {
                    return VideoSourceFilterBaseInstance.IsLiveCachingEnabled;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
            set
            {
                try
                {
                    VideoSourceFilterBaseInstance.IsLiveCachingEnabled = value;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the playback video has loop.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is looping; otherwise, <c>false</c>.
        /// </value>
        public bool IsLooping
        {
            get
            {
                try
                {
                    return VideoSourceFilterBaseInstance.IsLooping;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the player runs out of process.
        /// </summary>
        /// <value>
        /// <c>true</c> if the player runs out of process; otherwise, <c>false</c>.
        /// </value>
        public bool IsOutOfProcess
        {
            get
            {
                try
                {
                    return VideoSourceFilterBaseInstance.IsOutOfProcess;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
            set
            {
                try
                {
                    VideoSourceFilterBaseInstance.IsOutOfProcess = value;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Returns true when playing live stream.
        /// </summary>
        /// <value>
        /// True when playing live stream.
        /// </value>
        public bool IsPlayingLiveStream
        {
            get
            {
                try
                {
                    return VideoSourceFilterBaseInstance.IsPlayingLiveStream;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets the last rendered frame time.
        /// </summary>
        /// <value>
        /// The last rendered frame time.
        /// </value>
        public DateTime LastRenderedFrameTime
        {
            get
            {
                try
                {
                    return VideoSourceFilterBaseInstance.LastRenderedFrameTime;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets the multicast IP source end point.
        /// </summary>
        public SdkNet.IPEndPoint MulticastIpSource
        {
            get
            {
                try
                {
                    return VideoSourceFilterBaseInstance.MulticastIpSource;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets or sets the network commands timeout.
        /// </summary>
        /// <value>
        /// The network commands timeout.
        /// </value>
        public int NetworkCommandsTimeout
        {
            get
            {
                try
                {
                    return VideoSourceFilterBaseInstance.NetworkCommandsTimeout;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
            set
            {
                try
                {
                    VideoSourceFilterBaseInstance.NetworkCommandsTimeout = value;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets the RTP packets lost.
        /// </summary>
        /// <value>
        /// The RTP packets lost.
        /// </value>
        public uint PacketsLost
        {
            get
            {
                try
                {
                    // The value is unsigned, so a lost-packet count is never negative here.
                    return VideoSourceFilterBaseInstance.PacketsLost;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Get the playback sequence list.
        /// </summary>
        /// <value>
        /// The playback sequence list.
        /// </value>
        public List<DateTimeRange> PlaybackSequencesList
        {
            get
            {
                // A null list is returned as null. Otherwise the list is converted on every read,
                // so each call yields a new bridge list.
                if (VideoSourceFilterBaseInstance.PlaybackSequencesList == null)
                    return null;
                try
                {
                    return VideoSourceFilterBaseInstance.PlaybackSequencesList.ToBridge();
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets or sets the play speed.
        /// PlaySpeed set to 1.0 is the normal speed for playback operation.
        /// PlaySpeed greater than 1.0 indicates faster forward playback.
        /// PlaySpeed lower than 0.0 indicates speed backward playback (rewind).
        /// </summary>
        /// <value>
        /// The play speed.
        /// </value>
        public float PlaySpeed
        {
            get
            {
                try
                {
                    // Following the summary above, 2.0 plays forward twice as fast, and -1.0 plays
                    // backward at normal speed.
                    return VideoSourceFilterBaseInstance.PlaySpeed;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
            set
            {
                try
                {
                    VideoSourceFilterBaseInstance.PlaySpeed = value;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets the time since the filter is in the playing state.
        /// </summary>
        /// <value>
        /// The started since.
        /// </value>
        public DateTime StartedSince
        {
            get
            {
                try
                {
                    return VideoSourceFilterBaseInstance.StartedSince;
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets the current playing state (play, pause, unavailable).
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public PlayerState State
        {
            get
            {
                try
                {
                    // The toolkit state is converted to the bridge PlayerState on every read.
                    return VideoSourceFilterBaseInstance.State.ToBridge();
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Gets the time line range.
        /// </summary>
        /// <value>
        /// The time line range.
        /// </value>
        public DateTimeRange TimeLineRange
        {
            get
            {
                // As with ErrorDetails, a null range stays null, and the wrapped property is read
                // twice.
                if (VideoSourceFilterBaseInstance.TimeLineRange == null)
                    return null;
                try
                {
                    return VideoSourceFilterBaseInstance.TimeLineRange.ToBridge();
                }
                catch (SdkGeneral.SdkException sdkException)
                {
                    throw new SdkException(sdkException);
                }
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoSourceFilterBase" /> class.
        /// </summary>
        internal VideoSourceFilterBase()
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoSourceFilterBase" /> class.
        /// </summary>
        /// <param name="instance">The instance.</param>
        internal VideoSourceFilterBase(SdkMedia.VideoSourceFilterBase instance)
        {
            // The wrapper keeps this reference for its whole life and disposes it in Dispose().
            // The parameterless constructor leaves it null, so a derived class using that
            // constructor must assign the property before any member here is called.
            VideoSourceFilterBaseInstance = instance;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Initializes the specified SDK engine.
        /// </summary>
        /// <param name="sdkEngine">The SDK engine.</param>
        /// <param name="cameraGuid">The camera unique identifier.</param>
        public void Initialize(IEngine sdkEngine, Guid cameraGuid)
        {
            try
            {
                // Only the engine needs ToInternal before it reaches the wrapped filter. The
                // camera GUID is passed as is.
                VideoSourceFilterBaseInstance.Initialize(sdkEngine.ToInternal(), cameraGuid);
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Initializes the specified SDK engine.
        /// </summary>
        /// <param name="sdkEngine">The SDK engine.</param>
        /// <param name="cameraGuid">The camera unique identifier.</param>
        /// <param name="clientSubnet">The client subnet.</param>
        /// <param name="streamingType">Type of the streaming.</param>
        /// <param name="networkAdapterBinding">The physical address of a specific network adapter in the machine which will be used to set the network binding</param>
        public void Initialize(IEngine sdkEngine, Guid cameraGuid, Guid clientSubnet, StreamingType streamingType, SdkNet.NetworkInformation.PhysicalAddress networkAdapterBinding)
        {
            try
            {
                // The engine and the streaming type are converted to toolkit types. The GUIDs and
                // the adapter address are framework types and go through unchanged.
                VideoSourceFilterBaseInstance.Initialize(sdkEngine.ToInternal(), cameraGuid, clientSubnet, streamingType.ToInternal(), networkAdapterBinding);
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Initializes the specified SDK engine.
        /// </summary>
        /// <param name="sdkEngine">The SDK engine.</param>
        /// <param name="cameraGuid">The camera unique identifier.</param>
        /// <param name="networkAdapterBinding">The physical address of a specific network adapter in the machine which will be used to set the network binding</param>
        public void Initialize(IEngine sdkEngine, Guid cameraGuid, SdkNet.NetworkInformation.PhysicalAddress networkAdapterBinding)
        {
            try
            {
                // This overload binds to a network adapter without naming a client subnet or
                // streaming type.
                VideoSourceFilterBaseInstance.Initialize(sdkEngine.ToInternal(), cameraGuid, networkAdapterBinding);
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Opens a local file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void OpenFile(string fileName)
        {
            try
            {
                // The file name is forwarded as given, with no path check in this wrapper.
                VideoSourceFilterBaseInstance.OpenFile(fileName);
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Pauses this instance.
        /// </summary>
        public void Pause()
        {
            try
            {
                VideoSourceFilterBaseInstance.Pause();
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Starts the play live stream.
        /// </summary>
        public void PlayLive()
        {
            try
            {
                VideoSourceFilterBaseInstance.PlayLive();
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Moves the playback to the next frame.
        /// </summary>
        public void PlayNextFrame()
        {
            try
            {
                VideoSourceFilterBaseInstance.PlayNextFrame();
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Moves the playback to the previous frame.
        /// </summary>
        public void PlayPreviousFrame()
        {
            try
            {
                VideoSourceFilterBaseInstance.PlayPreviousFrame();
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }
        /// <summary>
        /// Removes the loop.
        /// </summary>
        public void RemoveLoop()
        {
            try
            {
                VideoSourceFilterBaseInstance.RemoveLoop();
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Resumes this playing instance.
        /// </summary>
        public void ResumePlaying()
        {
            try
            {
                VideoSourceFilterBaseInstance.ResumePlaying();
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Plays the rewind.
        /// </summary>
        public void Rewind()
        {
            try
            {
                VideoSourceFilterBaseInstance.Rewind();
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }

        }

        /// <summary>
        /// Plays the rewind.
        /// </summary>
        /// <param name="seekTime">The time to start rewind from.</param>
        public void Rewind(DateTime seekTime)
        {
            try
            {
                // Unlike the parameterless Rewind, this overload passes the starting point on to
                // the wrapped filter.
                VideoSourceFilterBaseInstance.Rewind(seekTime);
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Seeks a specific position in the recording.
        /// </summary>
        /// <param name="seekStartTime">The seek start time.</param>
        public void Seek(DateTime seekStartTime)
        {
            try
            {
                VideoSourceFilterBaseInstance.Seek(seekStartTime);
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Sets the loop range.
        /// </summary>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        public void SetLoopRange(DateTime startTime, DateTime endTime)
        {
            try
            {
                // The pair is forwarded unchanged, and this wrapper does not compare startTime
                // with endTime.
                VideoSourceFilterBaseInstance.SetLoopRange(startTime, endTime);
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }

        }

        /// <summary>
        /// Sets the time line range.
        /// </summary>
        /// <param name="begin">The begin position.</param>
        /// <param name="end">The end position.</param>
        public void SetTimeLineRange(DateTime begin, DateTime end)
        {
            try
            {
                // As with SetLoopRange, begin and end go to the wrapped filter exactly as given.
                VideoSourceFilterBaseInstance.SetTimeLineRange(begin, end);
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            try
            {
                VideoSourceFilterBaseInstance.Stop();
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Gets the buffering boundaries, computed according to the cache and the playable sequences.
        /// </summary>
        /// <returns>The buffer boundaries</returns>
        public List<DateTimeRange> GetBufferBoundaries()
        {
            try
            {
                var result= VideoSourceFilterBaseInstance.GetBufferBoundaries();
                // Equals(result, null) is the static object.Equals, which is a plain reference
                // test for null unaffected by any == overload on the result type. A null result
                // stays null instead of being converted.
                return Equals(result, null) ? null : result.ToBridge();
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Gets the loop range.
        /// </summary>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        public void GetLoopRange(out DateTime startTime, out DateTime endTime)
        {
            try
            {
                // If the wrapped call throws, the exception is rethrown, so the caller never
                // observes the out values.
                VideoSourceFilterBaseInstance.GetLoopRange(out startTime, out endTime);
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Gets the playback audit report.
        /// </summary>
        /// <returns>A report containing the information about the current playback session.</returns>
        public PlaybackAuditReport GetPlaybackAuditReport()
        {
            try
            {
                var result= VideoSourceFilterBaseInstance.GetPlaybackAuditReport();
                // A missing report is returned as null. Otherwise the report is converted once per
                // call.
                return Equals(result, null) ? null : result.ToBridge();
            }
            catch (SdkGeneral.SdkException sdkException)
            {
                throw new SdkException(sdkException);
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="VideoSourceFilterBase" /> class.
        /// </summary>
        ~VideoSourceFilterBase()
        {
            // On the finalizer path only Dispose(false) runs. The wrapped filter is neither
            // detached nor disposed here, because during finalization it may already have been
            // finalized itself.
            Dispose(false);
        }

        /// <summary>
        /// Detaches from the wrapped filter's events and disposes it.
        /// </summary>
        public void Dispose()
        {
            // Every handler is detached whether or not a subscriber caused it to be attached. This
            // runs first so that no event is forwarded through this wrapper while derived cleanup
            // or the wrapped filter's own disposal is under way.
            VideoSourceFilterBaseInstance.BitRateRefreshed -= OnBitRateRefreshed;
            VideoSourceFilterBaseInstance.BlockCameraUpdated -= OnBlockCameraUpdated;
            VideoSourceFilterBaseInstance.BufferingProgressChanged -= OnBufferingProgressChanged;
            VideoSourceFilterBaseInstance.BufferingWriteCapacityChanged -= OnBufferingWriteCapacityChanged;
            VideoSourceFilterBaseInstance.FrameRateRefreshed -= OnFrameRateRefreshed;
            VideoSourceFilterBaseInstance.IpSourceRefreshed -= OnIpSourceRefreshed;
            VideoSourceFilterBaseInstance.LiveCachingDisabled -= OnLiveCachingDisabled;
            VideoSourceFilterBaseInstance.MulticastIpSourceRefreshed -= OnMulticastIpSourceRefreshed;
            VideoSourceFilterBaseInstance.PlaybackSequenceListRetreived -= OnPlaybackSequenceListRetreived;
            VideoSourceFilterBaseInstance.PlayerStateChanged -= OnPlayerStateChanged;
            VideoSourceFilterBaseInstance.RtpPacketsLostRefreshed -= OnRtpPacketsLostRefreshed;
            VideoSourceFilterBaseInstance.Started -= OnStarted;
            VideoSourceFilterBaseInstance.StartedSinceRefreshed -= OnStartedSinceRefreshed;
            VideoSourceFilterBaseInstance.Stopped -= OnStopped;
            VideoSourceFilterBaseInstance.UnhandledException -= OnUnhandledException;
            VideoSourceFilterBaseInstance.VideoDimensionRefreshed -= OnVideoDimensionRefreshed;
            // Derived cleanup runs before the wrapped filter is disposed, so overrides can still
            // reach VideoSourceFilterBaseInstance.
            Dispose(true);
            // The wrapped filter is disposed last, after every handler has been detached and
            // derived cleanup has finished.
            VideoSourceFilterBaseInstance.Dispose();
        }

        /// <summary>
        /// Releases resources held by derived classes.
        /// </summary>
        /// <param name="disposing"><c>true</c> when called from <see cref="Dispose()" />; <c>false</c> when called from the finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
