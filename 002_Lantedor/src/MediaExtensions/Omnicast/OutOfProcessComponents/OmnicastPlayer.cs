/*
 * Drives a camera's live and recorded video through the Omnicast SDK controls for a media player,
 * turning their decoded pixel callbacks into pooled StandAloneFrame objects handed to an
 * IFrameConsumer. Initialize must run first: it stores the MediaContext used to raise every
 * forwarded event and post frames, gets a shared proxy, creates or reuses the live and playback
 * controls and a sequence query, and wires their events. Public commands are marshalled onto
 * MessagePump, mostly asynchronously, so control access happens on the pump. Frame timestamps
 * arrive in separate events and are queued, then paired first-in first-out with the next pixel
 * callback, while a counter caps how many frames wait on the media thread. Dispose stops playback,
 * then live video, then releases everything on the pump.
 */
namespace Lantedor.MediaExtensions.Omnicast.OutOfProcessComponents
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Lantedor.Codec.Video;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Media;
    using Lantedor.Media.Common;
    using Lantedor.Media.Events;
    using Lantedor.MediaExtensions.Omnicast.ActiveX;
    using Lantedor.Memory;
    using Lantedor.Omnicast.Sdk;
    using Lantedor.Omnicast.Sdk.Controls.WPF;
    using Lantedor.Omnicast.Sdk.Data;
    using Lantedor.Omnicast.Sdk.Events;
    using Lantedor.Omnicast.Sdk.Interfaces;
    using Lantedor.Omnicast.Sdk.Types;
    using Lantedor.Resources;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Telnet.Interop;

    using Lantedor.Utils;
    using Lantedor.Utils.Extensions;
    using Lantedor.VideoSurveillance.StreamProvider.Ptz;
    using Lantedor.VideoSurveillance.StreamProvider.Playback.Common;

    /// <summary>
    /// Holds at most one live control, one playback control, one live audio decoder and one
    /// sequence query at a time, and Dispose releases whichever of them exist.
    /// </summary>
    internal class OmnicastPlayer : IDisposable
    {
        /// <summary>
        /// Number of consecutive null-plane YUV callbacks, while validity checking is on, that
        /// triggers ReinitWithRgbRenderlessOutputNeeded; the tenth such frame in a row raises it.
        /// </summary>
        private const int ThresholdInvalidYuvFrames = 10;
        /// <summary>
        /// Upper bound on frames copied but not yet handed over on the media thread; CanPost admits
        /// a frame only while m_postedCount stays at or below this value.
        /// </summary>
        private const int MaximumFrameQueued = 3;

        private readonly ILogger m_logger;

        /// <summary>
        /// Supplies the pixel buffers for every posted frame; disposed near the end of Dispose,
        /// after the controls that feed it are released.
        /// </summary>
        private readonly MemoryBufferPool m_bufferPool = new MemoryBufferPool("OmnicastPlayer");
        private readonly IFrameConsumer m_frameConsumer;
        /// <summary>
        /// Timestamp and live flag of each frame announced by FrameDecoded (live) or FrameReceived
        /// (playback), waiting to be matched with the next pixel callback; EnqueueFrameReceived
        /// keeps it within the configured length, and seeks and stops clear it.
        /// </summary>
        private readonly Queue<Tuple<DateTime, bool>> m_latestFramesReceived =
            new Queue<Tuple<DateTime, bool>>(MediaPlayerStaticConfiguration.Default.OmnicastLastFrameReceivedQueueLength);

        /// <summary>
        /// Frames currently admitted by CanPost and not yet released; changed only with Interlocked
        /// operations.
        /// </summary>
        private int m_postedCount;
        /// <summary>
        /// Last pixel format reported through DecodingModeChange; null until the first frame, so
        /// that frame always triggers a report.
        /// </summary>
        private VideoFrameFormat? m_frameFormat;
        private MediaContext m_mediaContext;
        private List<Guid> m_archiversList;

        /// <summary>
        /// Set by Initialize for renderless YUV output; switched off for good by the first YUV
        /// callback that does not count as invalid.
        /// </summary>
        private bool m_checkYuvFramesValidity;
        /// <summary>
        /// Run of consecutive null-plane YUV frames seen while checking is on; reset to zero by any
        /// frame that passes.
        /// </summary>
        private int m_countInvalidYuvFramesInARow;
        /// <summary>
        /// Camera whose blocked state ValidateCameraBlocking reports; Guid.Empty means no live
        /// camera and silences those reports.
        /// </summary>
        private Guid m_currentCameraGuid = Guid.Empty;
        private GxSequenceQuery m_currentQuery;
        private RenderlessGxVideoLive m_gxVideoLive;
        private RenderlessGxVideoPlayback m_gxVideoPlayback;
        private GxAudioDecoder m_liveAudioDecoder;
        /// <summary>
        /// Parsed connection URL; supplies the version, directory, credentials and the camera Guid
        /// used by PTZ commands and the sequence query.
        /// </summary>
        private OmnicastUrlInformation m_omnicastConnectionInfos;
        /// <summary>
        /// Latches once the RGB reinit request has been raised, after which every YUV callback
        /// returns before posting anything.
        /// </summary>
        private bool m_reinitializeWithRgbRenderlessOutput;

        /// <summary>
        /// The logger is created per instance and disposed at the end of Dispose.
        /// </summary>
        internal OmnicastPlayer(IFrameConsumer frameConsumer)
        {
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
            m_frameConsumer = frameConsumer;
        }

        /// <summary>
        /// Each event below is raised on the media thread through InvokeOnMediaThread, except
        /// ProxyLoggedOn when LogOnAsync finds the proxy already logged on.
        /// </summary>
        public event EventHandler<AsyncSequenceOpenedEventArgs> AsyncSequenceOpened;
        public event EventHandler<BitRateReceivedEventArgs> BitRateReceived;
        public event EventHandler CameraBlocked;
        public event EventHandler CameraUnblocked;
        public event EventHandler<FrameReceivedEventArgs> FrameReceived;
        public event EventHandler LiveVideoStarted;
        public event EventHandler LiveVideoStopped;
        public event EventHandler NetworkChannelClosed;
        public event EventHandler PlaybackStarted;
        public event EventHandler ProxyLoggedOff;
        public event EventHandler ProxyLoggedOn;
        public event EventHandler ProxyLogonFailed;
        public event EventHandler ReinitWithRgbRenderlessOutputNeeded;
        public event EventHandler<SequenceResultsEventArgs> SequenceQueryResultReceived;
        public event EventHandler<UnitPlaybackUnavailableEventArgs> UnitPlaybackUnavailable;
        public event EventHandler<VideoPlaybackStateChangedEventArgs> VideoPlaybackStateChanged;
        public event EventHandler<VirtualCameraNoOutputReceivedEventArgs> VirtualCameraNoOutputReceived;
        public event EventHandler<DecodingModeChangeEventArgs> DecodingModeChange;

        /// <summary>
        /// Archiver Guids collected by GetArchiversList during Initialize; null until Initialize
        /// gets that far.
        /// </summary>
        public List<Guid> ArchiversList => m_archiversList;

        /// <summary>
        /// The getter reads the playback control directly on the calling thread; the setter queues
        /// the change on MessagePump and writes it only when the control exists and the value
        /// differs.
        /// </summary>
        public bool AudioEnabled
        {
            get => m_gxVideoPlayback.AudioEnable;

            set
            {
                m_logger.TraceDebug("Setting AudioEnabled to " + value);
                MessagePump.Instance.SafeBeginInvoke(() =>
                {
                    if (m_gxVideoPlayback != null && m_gxVideoPlayback.AudioEnable != value)
                    {
                        m_gxVideoPlayback.AudioEnable = value;
                    }
                });
            }
        }

        public ErrorDetails ErrorDetails { get; private set; }

        /// <summary>
        /// False when no proxy wrapper has been obtained, because the null-conditional result does
        /// not equal true.
        /// </summary>
        public bool IsLoggedOn => GxProxyWrapper?.IsLoggedOn == true;

        public Resolution RenderingResolution { get; private set; }

        /// <summary>
        /// Read straight from the playback control on the calling thread, without going through
        /// MessagePump.
        /// </summary>
        public PlaybackState State => m_gxVideoPlayback.State;

        public Resolution StreamResolution { get; private set; }

        /// <summary>
        /// Write-only; queued on MessagePump and applied only to the live control, and dropped if
        /// that control does not exist when the pump runs it.
        /// </summary>
        public GxVideoUsage VideoUsage
        {
            set
            {
                MessagePump.Instance.SafeBeginInvoke(() =>
                {
                    if (m_gxVideoLive != null)
                    {
                        m_gxVideoLive.VideoUsage = value;
                    }
                });
            }
        }

        /// <summary>
        /// Bytes for a 4-byte-per-pixel frame at the current stream resolution, recomputed whenever
        /// the raw size changes; for example 1920x1080 gives 8294400.
        /// </summary>
        protected int FrameSizeInBytes { get; set; }

        /// <summary>
        /// Shared proxy obtained from GxControlsSupplier with this instance as owner, handed back
        /// with Release(this) in Dispose.
        /// </summary>
        private GxProxyWrapper GxProxyWrapper { get; set; }

        public void Dispose()
        {
            // Both stops only queue work on MessagePump; they are queued before the synchronous
            // release block below, and each clears the pending frame timestamps when it runs.
            StopPlayback();    // Must stop playback before live, otherwise we won't see frames.
            StopLiveVideo();

            // Runs synchronously on the pump, so Dispose returns only after the release steps
            // below have run.
            MessagePump.Instance.SafeInvoke(() =>
            {
                GxVideoSupplier.ReleaseAudioDecoder(m_liveAudioDecoder);

                if (m_gxVideoLive != null)
                {
                    // Events are detached before the control is released so no further frame
                    // callbacks reach this instance through it.
                    DetachLiveEvents();

                    // Release any references to the underlying x64 component prior to stopping playback of the x86 component.
                    GxVideoSupplier.ReleaseLiveControl(m_gxVideoLive);
                    m_gxVideoLive = null;
                }

                if (m_gxVideoPlayback != null)
                {
                    DetachPlaybackEvents();

                    GxVideoSupplier.ReleasePlaybackControl(m_gxVideoPlayback);
                    m_gxVideoPlayback = null;
                }

                // The query is destroyed against the proxy only while the proxy is still present,
                // but it is disposed and dropped either way.
                if (m_currentQuery != null)
                {
                    m_logger.TraceInformation("Destroy/Dispose GxSequenceQuery");
                    m_currentQuery.SequenceQueryResultsReceived -= OnSequenceQueryResultReceived;

                    if (GxProxyWrapper?.Proxy != null)
                        m_currentQuery.Destroy(GxProxyWrapper.Proxy);
                    else
                        m_logger.TraceWarning("The ProxyWrapper has been cleared before the GxQuery could be destroyed.");

                    m_currentQuery.Dispose();
                    m_currentQuery = null;
                }

                // Unsubscribes from the shared proxy before giving back this owner's hold on it;
                // the proxy itself is not disposed here.
                if (GxProxyWrapper != null)
                {
                    GxProxyWrapper.ProxyLoggedOff -= OnProxyLoggedOff;
                    GxProxyWrapper.ProxyLoggedOn -= OnProxyLoggedOn;
                    GxProxyWrapper.ProxyLogOnFailed -= OnProxyLogOnFailed;

                    GxProxyWrapper.Release(this);
                }

                // Pool and logger go last because the steps above still write to the logger.
                m_bufferPool.Dispose();
                ((IDisposable)m_logger).Dispose();
            });
        }

        /// <summary>
        /// Forwards the open result first; when the sequence holds no video, reads the playback
        /// control's last error to decide whether to also report the unit's playback as
        /// unavailable.
        /// </summary>
        private void OnAsynchSequenceOpened(object sender, AsyncSequenceOpenedEventArgs e)
        {
            InvokeOnMediaThread(AsyncSequenceOpened, e);

            // Since PlaybackPlugin can play live and playback concurently, we have no reason to throw a media
            // player error here.
            if (!e.ContainsVideo)
            {
                var omniCastError = m_gxVideoPlayback.GetLastError(out string description);

                // No archiver online on the requested period.
                if ((int)omniCastError == -2147221061)
                {
                    InvokeOnMediaThread(UnitPlaybackUnavailable, new UnitPlaybackUnavailableEventArgs());
                }

                m_logger.TraceInformation("OnAsynchSequenceOpened >> No sequence. {0}({1})", omniCastError, description ?? "empty");
            }
            else
            {
                m_logger.TraceInformation("OnAsynchSequenceOpened >>");
            }
        }

        /// <summary>
        /// Shared by the live and playback controls, so bit rates from both reach the same event.
        /// </summary>
        private void OnBitRateReceived(object sender, BitRateReceivedEventArgs e)
        {
            InvokeOnMediaThread(BitRateReceived, e);
        }

        /// <summary>
        /// Live path records the timestamp only; the pixels arrive afterwards through the YUV or
        /// RGB callback, which dequeues it.
        /// </summary>
        private void OnFrameDecoded(object sender, FrameDecodedEventArgs e)
        {
            m_logger.Performance?.Trace("OnFrameDecoded (live) >> {0}", e.FrameTime.ToLogTime());
            EnqueueFrameReceived(e.FrameTime, true);
        }

        /// <summary>
        /// Playback path records the timestamp for the pixel callback and also forwards the event
        /// itself, which the live path does not do.
        /// </summary>
        private void OnFrameReceived(object sender, FrameReceivedEventArgs e)
        {
            m_logger.Performance?.Trace("OnFrameReceived (playback) >> {0}", e.FrameTime.ToLogTime());
            EnqueueFrameReceived(e.FrameTime, false);
            InvokeOnMediaThread(FrameReceived, e);
        }

        /// <summary>
        /// Raises LiveVideoStarted, then re-checks whether the current camera is blocked.
        /// </summary>
        private void OnLiveVideoStarted(object sender, EventArgs e)
        {
            m_logger.TraceDebug("OnLiveVideoStarted >> ");
            InvokeOnMediaThread(LiveVideoStarted, e);

            ValidateCameraBlocking(true);
        }

        /// <summary>
        /// Once StopLiveVideo has cleared m_currentCameraGuid, the blocking check below reports
        /// nothing.
        /// </summary>
        private void OnLiveVideoStopped(object sender, ErrorEventArgs e)
        {
            m_logger.TraceDebug("OnLiveVideoStopped >> ");
            InvokeOnMediaThread(LiveVideoStopped, e);

            ValidateCameraBlocking(false);
        }

        private void OnNetworkChannelClosed(object sender, EventArgs e)
        {
            InvokeOnMediaThread(NetworkChannelClosed, e);
        }

        private void OnPlaybackRenderingStarted(object sender, EventArgs e)
        {
            m_logger.TraceDebug("OnPlaybackRenderingStarted >> ");
            InvokeOnMediaThread(PlaybackStarted, e);
        }

        private void OnProxyLoggedOff(object sender, EventArgs e)
        {
            m_logger.TraceDebug("OnProxyLoggedOff >> ");
            InvokeOnMediaThread(ProxyLoggedOff, e);
        }

        private void OnProxyLoggedOn(object sender, EventArgs e)
        {
            m_logger.TraceDebug("OnProxyLoggedOn >> ");
            InvokeOnMediaThread(ProxyLoggedOn, e);
        }

        private void OnProxyLogOnFailed(object sender, EventArgs e)
        {
            m_logger.TraceDebug("OnProxyLogOnFailed >> ");
            InvokeOnMediaThread(ProxyLogonFailed, e);
        }

        /// <summary>
        /// Takes the oldest announced frame time, pairing pixel callbacks with timestamp events in
        /// arrival order; returns false with DateTime.MinValue when none is waiting, and the
        /// callers then discard the pixels. For example two FrameDecoded events followed by one
        /// pixel callback leave one entry queued for the next callback.
        /// </summary>
        private bool TryGetValidFrameTime(out DateTime frameTime, out bool isLiveFrame)
        {
            if (m_latestFramesReceived.Count > 0)
            {
                (frameTime, isLiveFrame) = m_latestFramesReceived.Dequeue();
                return true;
            }

            frameTime = DateTime.MinValue;
            isLiveFrame = false;
            return false;
        }

        /// <summary>
        /// RGB pixel callback from either control: pairs the pixels with a queued timestamp,
        /// reports Rgb32 on a format change, and when CanPost admits the frame copies the pixels
        /// into a pooled buffer and queues it to the frame consumer on the media thread. Without a
        /// timestamp or a free slot the frame is dropped.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This is an UnmanagedFunctionPointer that we build at runtime, VS analyzer smoke needs to be fixed.")]
        private unsafe void OnRgbVideoFrameReceivedOmnicast(
            object sender,
            byte* framedata,
            int frameSize,
            int rawwidth,
            int rawheight,
            int viewablewidth,
            int viewableheight)
        {
            bool isLiveFrame;
            DateTime frameTime;
            if (!TryGetValidFrameTime(out frameTime, out isLiveFrame))
            {
                if (m_logger.IsPerformanceEnabled)
                {
                    m_logger.TracePerformance("OnRgbVideoFrameReceivedOmnicast >> discarded ");
                }

                return;
            }

            if (m_logger.IsPerformanceEnabled)
            {
                m_logger.TracePerformance("OnRgbVideoFrameReceivedOmnicast >> " +
                    frameTime.ToLogTime());
            }

            // The format report happens before admission, so it is raised even for a frame CanPost
            // then refuses.
            CheckFrameFormat(VideoFrameFormat.Rgb32);

            // Every path inside this branch must call ReleasePost exactly once: the media-thread
            // lambda on success, the out-of-memory handler, or the rethrowing catch.
            if (CanPost())
            {
                try
                {
                    // Mark the stream resolution.
                    if (StreamResolution.Width != rawwidth || StreamResolution.Height != rawheight)
                    {
                        // Stream and viewable sizes are refreshed only when the raw size changes,
                        // and only for frames that got a slot.
                        FrameSizeInBytes = rawwidth * rawheight * 4;
                        StreamResolution = new Resolution(rawwidth, rawheight);
                        RenderingResolution = new Resolution(viewablewidth, viewableheight);
                    }

                    // The aspect ratio uses the viewable size recorded at the last resolution
                    // change, not this callback's viewable arguments.
                    PixelAspectRatio par = PixelAspectRatio.FromImageAspectRatio(StreamResolution,
                        RenderingResolution.Width, RenderingResolution.Height);
                    VideoFrameDimension frameDimension = VideoFrameDimension.FromResolution(StreamResolution, par);

                    // Generic format is Rgba32.  I know it's not exactly that kind of buffer, but the frame itself is Bgra32..  anyway, copy the pixel data.
                    IBuffer allocatedBuffer;
                    try
                    {
                        // Pool exhaustion surfaces as OutOfMemoryException and drops just this
                        // frame after freeing its slot.
                        allocatedBuffer = m_bufferPool.GetBuffer(
                            frameDimension.GetPixelBufferSizeInBytes(VideoFrameFormat.Rgb32),
                            "StandAloneFrame");
                    }
                    catch (OutOfMemoryException)
                    {
                        ReleasePost();
                        return;
                    }

                    // When the stride matches the raw resolution the whole block of frameSize
                    // bytes is copied in one call.
                    if (frameDimension.StrideResolution == StreamResolution)
                    {
                        Marshal.Copy((IntPtr)framedata, allocatedBuffer.Data, 0, frameSize);
                    }
                    else
                    {
                        // Otherwise each source row is placed at the wider destination stride; for
                        // example a 1918-pixel row of 7672 bytes at a 1920-pixel stride starts
                        // every 7680 bytes.
                        int srcStride = StreamResolution.Width * 4;
                        int strideWidth = frameDimension.StrideResolution.Width;
                        int dstStride = strideWidth * 4;

                        for (int row = 0; row < StreamResolution.Height; row++)
                        {
                            Marshal.Copy(new IntPtr(framedata + (row * srcStride)),
                                allocatedBuffer.Data, (row * dstStride), srcStride);
                        }
                    }

                    // Wraps the copied buffer as a BGRA frame stamped with the dequeued time.
                    StandAloneFrame standAloneFrame = StandAloneFrame.CreateBgra(allocatedBuffer, frameDimension, true, frameTime);

                    // The slot is released on the media thread just before handing the frame over,
                    // so admission counts frames still waiting there, not frames the consumer
                    // keeps.
                    m_mediaContext.QueueOnMediaThread(() =>
                    {
                        ReleasePost();
                        m_frameConsumer.AddFrame(standAloneFrame, isLiveFrame);
                    });
                }
                catch (Exception)
                {
                    // Frees the slot on any unexpected failure and lets the exception propagate to
                    // the caller of this callback.
                    ReleasePost();
                    throw;
                }
            }
            else
            {
                // The timestamp for this frame was already dequeued, so it is consumed even though
                // the pixels are dropped.
                m_logger.TraceDebug("Dropped a RGB frame from omnicast, too much queued on the MediaThread already ({0}).",
                    MaximumFrameQueued);
            }
        }

        /// <summary>
        /// YUV pixel callback from either control. Besides pairing pixels with a queued timestamp
        /// as the RGB path does, it watches for frames with missing planes while validity checking
        /// is on and, after ThresholdInvalidYuvFrames of them in a row, asks once for a reinit with
        /// RGB output instead of posting. Packed YUY2 and planar frames are copied by different
        /// routes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This is an UnmanagedFunctionPointer that we build at runtime, VS analyzer smoke needs to be fixed.")]
        private unsafe void OnYuvVideoFrameReceivedOmnicast(
            object sender,
            byte* py,
            int stridey,
            byte* pu,
            byte* pv,
            int strideuv,
            int rawwidth,
            int rawheight,
            bool isyuv422)
        {
            bool isLiveFrame;
            DateTime frameTime;
            if (!TryGetValidFrameTime(out frameTime, out isLiveFrame))
            {
                if (m_logger.IsPerformanceEnabled)
                {
                    m_logger.TracePerformance("OnYuvVideoFrameReceivedOmnicast >> Discarded");
                }

                return;
            }

            if (m_logger.IsPerformanceEnabled)
            {
                m_logger.TracePerformance("OnYuvVideoFrameReceivedOmnicast >> " +
                    frameTime.ToLogTime());
            }

            // Reported as Yuv420WithYFirst even when the frame turns out to be packed YUY2 or
            // 4:2:2.
            CheckFrameFormat(VideoFrameFormat.Yuv420WithYFirst);

            // Unlike the RGB path, the rendering size here equals the raw size and is updated
            // before admission.
            Resolution streamResolution = new Resolution(rawwidth, rawheight);
            if (StreamResolution.Width != rawwidth || StreamResolution.Height != rawheight)
            {
                FrameSizeInBytes = rawwidth * rawheight * 4;
                StreamResolution = streamResolution;
                RenderingResolution = streamResolution;
            }

            // A frame counts as invalid only while checking is on; any other frame ends checking
            // permanently and clears the run, so null, null, then a full frame leaves the count at
            // zero and checking off.
            bool isFrameValid = true;

            if (m_checkYuvFramesValidity && (py == null || pu == null || pv == null))
            {
                isFrameValid = false;
                m_countInvalidYuvFramesInARow++;
            }
            else
            {
                m_checkYuvFramesValidity = false;
                m_countInvalidYuvFramesInARow = 0;
            }

            // Once the reinit request is out, remaining YUV frames are ignored, although their
            // timestamps were still consumed.
            if (m_reinitializeWithRgbRenderlessOutput)
            {
                return;
            }

            // With checking on, the tenth consecutive null-plane frame makes the count 10, latches
            // the flag and raises the request; frames one to nine return at the validity check
            // below.
            if (m_countInvalidYuvFramesInARow >= ThresholdInvalidYuvFrames
                && m_checkYuvFramesValidity)
            {
                m_reinitializeWithRgbRenderlessOutput = true;

                InvokeOnMediaThread(ReinitWithRgbRenderlessOutputNeeded, EventArgs.Empty);
                return;
            }

            if (!isFrameValid)
            {
                return;
            }

            // Same slot rule as the RGB path: one ReleasePost per admitted frame.
            if (CanPost())
            {
                try
                {
                    VideoFrameDimension frameDimension = VideoFrameDimension.FromResolution(streamResolution);
                    StandAloneFrame yuvFrame = null;

                    // Identical plane pointers mark a packed YUY2 frame at 2 bytes per pixel.
                    if (py == pu && py == pv) // YUY2 renderless frame.
                    {
                        IBuffer allocatedBuffer;
                        try
                        {
                            allocatedBuffer = m_bufferPool.GetBuffer(
                                frameDimension.GetPixelBufferSizeInBytes(VideoFrameFormat.Yuv422Packed),
                                "StandAloneFrame");
                        }
                        catch (OutOfMemoryException)
                        {
                            ReleasePost();
                            return;
                        }

                        // Copies rawwidth*2 bytes per row from a tightly packed source into rows
                        // spaced by the stride width, so a 640-pixel row moves 1280 bytes; stridey
                        // is not used on this route.
                        for (int row = 0; row < rawheight; row++)
                        {
                            Marshal.Copy(new IntPtr(py + (row * rawwidth * 2)), allocatedBuffer.Data,
                                row * frameDimension.StrideResolution.Width * 2, rawwidth * 2);
                        }

                        // Packed frames are tagged BT709, while the planar route below is tagged
                        // NTSC.
                        yuvFrame = StandAloneFrame.CreateYuy2(allocatedBuffer, frameDimension, true, frameTime,
                            YuvColorSpace.BT709);
                    }
                    else // Separate YUV frame (Y planar plus interleaved UV).
                    {
                        try
                        {
                            // isyuv422 chooses the 4:2:2 or 4:2:0 chroma layout for the planar
                            // copy.
                            var foramte = isyuv422 ? VideoFrameFormat.Yuv422WithYFirst : VideoFrameFormat.Yuv420WithYFirst;

                            // The helper allocates from the pool itself and copies using the Y and
                            // UV strides given by the callback.
                            yuvFrame = StandAloneFrameHelper.CopyIYuvToStandalone(m_bufferPool, foramte,
                                frameDimension, true, frameTime, YuvColorSpace.NTSC,
                                (IntPtr)py, (IntPtr)pu, (IntPtr)pv, streamResolution, (int)stridey, (int)strideuv);
                        }
                        catch (OutOfMemoryException)
                        {
                            ReleasePost();
                            return;
                        }
                    }

                    m_mediaContext.QueueOnMediaThread(() =>
                    {
                        ReleasePost();
                        m_frameConsumer.AddFrame(yuvFrame, isLiveFrame);
                    });
                }
                catch (Exception)
                {
                    ReleasePost();
                    throw;
                }
            }
            else
            {
                m_logger.TraceDebug("Dropped a YUV frame from omnicast, too much queued on the MediaThread already ({0}).",
                    MaximumFrameQueued);
            }
        }

        /// <summary>
        /// Converts the query's sequence rows to SequenceResult values (start, end, archiver), logs
        /// them all in one detailed trace, and forwards them with the completed flag.
        /// </summary>
        private void OnSequenceQueryResultReceived(object sender, SequenceQueryResultEventArgs e)
        {
            List<SequenceResult> resultSequencesEvents = e.Results.Sequences.Cast<SequenceDataSet.SequencesRow>()
                .Select(row => new SequenceResult(row.StartTime, row.EndTime, row.ArchiverGuid)).ToList();

            m_logger.TraceDebug(new TraceEntry("OnSequenceQueryResultReceived >> " + resultSequencesEvents.Count + " results")
            {
                DetailedMessage = resultSequencesEvents.Select(x => "Start:" + x.StartTime.ToLogTime()
                    + " End:" + x.EndTime.ToLogTime() + " Arc:" + x.Archiver).StringJoin("\n")
            });

            // The handler is read once and the event args are built only when something is
            // subscribed.
            var handler = SequenceQueryResultReceived;
            if (handler != null)
            {
                InvokeOnMediaThread(handler, new SequenceResultsEventArgs(e.Completed, resultSequencesEvents));
            }
        }

        /// <summary>
        /// A format either control cannot render triggers the same RGB reinit request as the
        /// invalid-YUV threshold, but without latching m_reinitializeWithRgbRenderlessOutput.
        /// </summary>
        private void OnVideoFormatNotSupported(object sender, EventArgs e)
        {
            InvokeOnMediaThread(ReinitWithRgbRenderlessOutputNeeded, EventArgs.Empty);
        }

        private void OnVideoPlayerStateChanged(object sender, VideoPlaybackStateChangedEventArgs e)
        {
            m_logger.TraceDebug(string.Format("Received VideoPlayerStateChanged {0}", e.State));
            InvokeOnMediaThread(VideoPlaybackStateChanged, e);
        }

        private void OnVirtualCameraNoOutputReceived(object sender, VirtualCameraNoOutputReceivedEventArgs e)
        {
            m_logger.TraceDebug("OnVirtualCameraNoOutputReceived >> ");
            InvokeOnMediaThread(VirtualCameraNoOutputReceived, e);
        }

        /// <summary>
        /// Raises DecodingModeChange on the first frame and whenever the format switches, always
        /// describing software decoding with one decision whose allocation is None.
        /// </summary>
        private void CheckFrameFormat(VideoFrameFormat format)
        {
            if (m_frameFormat == null || m_frameFormat.Value != format)
            {
                m_frameFormat = format;

                DecoderSelectionInquiries decisions = new DecoderSelectionInquiries();
                decisions.AddDecision(new DecoderSelectionDecision(DecoderType.Software, new DecoderSelectionLog(DecoderAllocationDecision.None)));
                InvokeOnMediaThread(DecodingModeChange, new DecodingModeChangeEventArgs(DecoderType.Software, format, decisions));
            }
        }

        /// <summary>
        /// Fire-and-forget: the close runs later on the pump and is skipped when no playback
        /// control exists.
        /// </summary>
        public void CloseSequence()
        {
            m_logger.TraceDebug("Calling CloseSequence");

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                m_gxVideoPlayback?.CloseSequence();
            });
        }

        /// <summary>
        /// PTZ commands act on the camera from the URL, not on m_currentCameraGuid. Lock and unlock
        /// go through the camera entity, and every other command goes straight to the proxy.
        /// Nothing is sent without a proxy, or for lock and unlock when the entity is not found.
        /// </summary>
        public void ControlPtz(PtzCommand ptzCommand)
        {
            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                m_logger.Info?.Trace("ControlPtz(CommandType = {0}, arg1 = {1}, arg2 = {2})", ptzCommand.CommandType, ptzCommand.Argument1, ptzCommand.Argument2);
                if (GxProxyWrapper.Proxy == null)
                {
                    return;
                }

                if (ptzCommand.CommandType != PtzCommandType.CameraLockPtz && ptzCommand.CommandType != PtzCommandType.CameraUnlockPtz)
                {
                    GxProxyWrapper.Proxy.ControlPTZ(m_omnicastConnectionInfos.CameraGuid, ptzCommand.CommandType, ptzCommand.Argument1, ptzCommand.Argument2);
                    return;
                }

                IGxEntity camera = GxProxyWrapper.Proxy.GetEntity(m_omnicastConnectionInfos.CameraGuid);
                if (camera == null)
                {
                    return;
                }

                bool lockPtz = ptzCommand.CommandType == PtzCommandType.CameraLockPtz;

                camera.LockPtz(lockPtz);
            });
        }

        /// <summary>
        /// Runs synchronously on the pump and returns true only when the URL validates, a proxy is
        /// obtained, the controls initialize and all events attach. Failures after URL parsing set
        /// ErrorDetails; URL failures return false without it. Calling it again reuses existing
        /// controls and the audio decoder but replaces the sequence query.
        /// </summary>
        public bool Initialize(MediaContext mediaContext, string liveVideoUrl,
            bool reinitWithRgbRenderer, bool isRenderlessOutput, string networkAdapterBinding)
        {
            // Stored on the calling thread before anything else so InvokeOnMediaThread has a
            // context.
            m_mediaContext = mediaContext;

            return MessagePump.Instance.SafeInvoke(() =>
            {
                try
                {
                    m_omnicastConnectionInfos = OmnicastUrlInformation.Parse(liveVideoUrl);

                    if (!ValidateOmnicastInfos(m_omnicastConnectionInfos))
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    m_logger.TraceWarning(ex, "An error occurred while trying to parse the input string.");
                    return false;
                }

                try
                {
                    // Log on on the Omnicast account.
                    PhysicalAddress parsedNetworkAdapterMacAddress = PhysicalAddress.None;
                    // An empty binding keeps PhysicalAddress.None; otherwise the string must parse
                    // as a MAC address.
                    if (!string.IsNullOrEmpty(networkAdapterBinding))
                    {
                        parsedNetworkAdapterMacAddress = PhysicalAddress.Parse(networkAdapterBinding);
                    }

                    // This instance is passed as the proxy's owner, matched later by Release(this)
                    // in Dispose.
                    GxProxyWrapper = GxControlsSupplier.Instance.GetProxy(m_omnicastConnectionInfos.Version, m_omnicastConnectionInfos.Directory, m_omnicastConnectionInfos.Username,
                        m_omnicastConnectionInfos.Password, parsedNetworkAdapterMacAddress, this);
                }
                catch (System.NotSupportedException)
                {
                    // GetProxy signals an SDK version it cannot handle with NotSupportedException.
                    ErrorDetails = new ErrorDetails(Media.Events.ErrorCode.Unrecognized, (int)MediaErrorCode.FederatedVideoUnsupportedVersion);
                    return false;
                }

                // A missing wrapper and a wrapper without a proxy are both reported as a logon
                // failure.
                if (GxProxyWrapper == null)
                {
                    ErrorDetails = new ErrorDetails(Media.Events.ErrorCode.General, (int)MediaErrorCode.FederatedVideoLogonFailure);
                    return false;
                }

                var gxUIProxy = GxProxyWrapper.Proxy;
                if (gxUIProxy == null)
                {
                    ErrorDetails = new ErrorDetails(Media.Events.ErrorCode.General, (int)MediaErrorCode.FederatedVideoLogonFailure);
                    return false;
                }

                // Queried through the newly obtained proxy on each Initialize.
                m_archiversList = GetArchiversList();

                // The RGB-reinit variant of the controls is requested only for renderless output.
                bool reinitWithRgbRendererValue = reinitWithRgbRenderer && isRenderlessOutput;

                // Existing controls survive a repeated Initialize; only missing ones are created.
                if (m_gxVideoLive == null)
                {
                    m_gxVideoLive = GxVideoSupplier.GetLiveVideoControl(reinitWithRgbRendererValue);
                }

                if (m_gxVideoPlayback == null)
                {
                    m_gxVideoPlayback = GxVideoSupplier.GetPlaybackVideoControl(reinitWithRgbRendererValue);
                }

                // The SDK for the URL's version builds the query and the audio decoder; without it
                // nothing further is set up.
                var sdk = GxControlsSupplier.Instance.GetSdkByVersion(m_omnicastConnectionInfos.Version);
                if (sdk == null)
                {
                    ErrorDetails = new ErrorDetails(Media.Events.ErrorCode.General,
                        GlobalResource.Language.Get((int) MediaResource.FederatedVideoSdkNotFound,
                            m_omnicastConnectionInfos.Version));
                    return false;
                }

                // A previous query is unsubscribed and disposed before its replacement is created;
                // it is not destroyed against the proxy here, unlike in Dispose.
                if (m_currentQuery != null)
                {
                    m_currentQuery.SequenceQueryResultsReceived -= OnSequenceQueryResultReceived;
                    m_currentQuery.Dispose();
                }

                m_currentQuery = sdk.CreateObject<GxSequenceQuery>();
                m_currentQuery.CreateInstance(gxUIProxy);
                // Sequences are searched across all of these sources for the URL's camera.
                m_currentQuery.SourceFilter = QuerySourceFilter.Both | QuerySourceFilter.Edge
                                                                     | QuerySourceFilter.Vss;
                m_currentQuery.Guid = m_omnicastConnectionInfos.CameraGuid;
                m_currentQuery.SequenceQueryResultsReceived += OnSequenceQueryResultReceived;

                // Renderless YUV is used only on a non-reinit pass with renderless output; a
                // reinit pass or non-renderless output uses DirectX BGRA.
                if (isRenderlessOutput && !reinitWithRgbRenderer)
                {
                    // Some video formats (namely H.265 10-bit) don't always decode to YUV, they can decode to RGB
                    // (32-bit), so we'll have to check for validity of YUV frames.
                    m_checkYuvFramesValidity = true;

                    m_gxVideoLive.RenderingMode = GxRenderingMode.RenderlessYUV;
                    m_gxVideoPlayback.RenderingMode = GxRenderingMode.RenderlessYUV;
                }
                else
                {
                    m_gxVideoLive.RenderingMode = GxRenderingMode.DirectXBgra;
                    m_gxVideoPlayback.RenderingMode = GxRenderingMode.DirectXBgra;
                }

                // Initialize the underlying x86 components.
                try
                {
                    // An unusable COM object is reported as an unsupported version; any other
                    // failure as a logon failure.
                    m_gxVideoLive.Initialize(gxUIProxy);
                    m_gxVideoPlayback.Initialize(gxUIProxy);
                }
                catch (InvalidComObjectException)
                {
                    ErrorDetails = new ErrorDetails(Media.Events.ErrorCode.Configuration, (int)MediaErrorCode.FederatedVideoUnsupportedVersion);
                    return false;
                }
                catch (Exception ex)
                {
                    ErrorDetails = new ErrorDetails(Media.Events.ErrorCode.General, (int)MediaErrorCode.FederatedVideoLogonFailure);
                    m_logger.TraceError(ex, "An error occurred whild trying to instantiate GxVideoLive or GxVideoPlayback.");
                    return false;
                }

                try
                {
                    GxProxyWrapper.ProxyLoggedOff += OnProxyLoggedOff;
                    GxProxyWrapper.ProxyLoggedOn += OnProxyLoggedOn;
                    GxProxyWrapper.ProxyLogOnFailed += OnProxyLogOnFailed;

                    // The audio decoder, like the controls, is created only once.
                    if (m_liveAudioDecoder == null)
                    {
                        m_liveAudioDecoder = GxVideoSupplier.GetAudioDecoder(sdk, gxUIProxy);
                    }

                    // Detaching before attaching keeps a repeated Initialize from subscribing the
                    // control handlers twice.
                    DetachLiveEvents();
                    AttachLiveEvents();
                    DetachPlaybackEvents();
                    AttachPlaybackEvents();

                    // On a reinit pass live video is restarted immediately for the URL's camera.
                    if (reinitWithRgbRenderer)
                    {
                        StartLiveVideo(m_omnicastConnectionInfos.CameraGuid);
                    }
                }
                catch (Exception ex)
                {
                    m_logger.TraceError(ex, "An error occurred while trying to initialize federated video components.");

                    ErrorDetails = new ErrorDetails(Media.Events.ErrorCode.General, (int)MediaErrorCode.FederatedVideoLogonFailure);
                    return false;
                }

                return true;
            });
        }

        /// <summary>
        /// If the proxy is already logged on, ProxyLoggedOn is raised at once on the pump thread
        /// instead of through the media thread; otherwise the asynchronous logon outcome arrives
        /// through the proxy events subscribed in Initialize.
        /// </summary>
        public void LogOnAsync()
        {
            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                if (GxProxyWrapper == null)
                {
                    return;
                }

                if (GxProxyWrapper.IsLoggedOn)
                {
                    ProxyLoggedOn?.Invoke(this, EventArgs.Empty);
                    return;
                }

                GxProxyWrapper.LogOnAsynch();
            });
        }

        /// <summary>
        /// Opens the sequence in the Archiver's thread.
        /// </summary>
        public void OpenSequenceArchiver(Guid cameraGuid, Guid archiverGuid, DateTime startTime, DateTime endTime, bool @async)
        {
            // The open is queued on the pump and skipped if no playback control exists.
            m_logger.TraceDebug($"Calling OpenSequenceArchiver cameraGuid={cameraGuid} archiverGuid={archiverGuid} start={startTime.ToLogTime()} end={endTime.ToLogTime()} async={@async}");

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                m_gxVideoPlayback?.OpenSequenceArchiver(cameraGuid, archiverGuid, startTime, endTime, @async);
            });
        }

        /// <summary>
        /// Seek the underlying Omnicast video component at the position provided by the playback
        /// </summary>
        /// <param name="seekTime">The position at which to seek the underlying Omnicast</param>
        public void Seek(DateTime seekTime)
        {
            m_logger.TraceDebug("Calling Seek on m_gxVideoPlayback to " + seekTime.ToLogTime());

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                if (m_gxVideoPlayback != null)
                {
                    m_gxVideoPlayback.Seek(seekTime);
                    // Pending timestamps from before the seek are discarded so they are not paired
                    // with frames after it.
                    ResetFramesReceived();
                }
            });
        }

        /// <summary>
        /// Ask Omnicast to seek the next frame of a _seekable_ live stream.
        /// </summary>
        public void SeekNextFrame()
        {
            m_logger.TraceDebug("Calling SeekNextFrame");

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                if (m_gxVideoPlayback != null)
                {
                    m_gxVideoPlayback.SeekNextFrame();
                    // Same reason as Seek: timestamps queued before the step are dropped.
                    ResetFramesReceived();
                }
            });
        }

        /// <summary>
        /// Ask Omnicast to seek the previous keyframe of a _seekable_ live stream.
        /// </summary>
        public void SeekPreviousKeyFrame()
        {
            m_logger.TraceDebug("Calling SeekPreviousKeyFrame");

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                if (m_gxVideoPlayback != null)
                {
                    m_gxVideoPlayback.SeekPreviousKeyFrame();
                    ResetFramesReceived();
                }
            });
        }

        /// <summary>
        /// Re-runs the sequence query over the inclusive range; results arrive later through
        /// OnSequenceQueryResultReceived. Nothing happens before Initialize has created a query.
        /// </summary>
        public void SetTimeLineRange(DateTime startTime, DateTime endTime)
        {
            m_logger.TraceDebug("Calling SetTimeLineRange : " + startTime.ToLogTime() + " to " + endTime.ToLogTime());

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                if (m_currentQuery != null)
                {
                    m_currentQuery.SetStartDateTime(QueryComparison.SupEqual, startTime);
                    m_currentQuery.SetEndDateTime(QueryComparison.LowEqual, endTime);

                    m_currentQuery.ExecuteQuery();
                }
            });
        }

        /// <summary>
        /// Relies on the audio decoder created by Initialize; without it the queued call does
        /// nothing.
        /// </summary>
        public void StartListeningLiveAudio(Guid audioEncoderGuid)
        {
            m_logger.TraceDebug("Calling StartListeningLiveAudio audioEncoderGuid: " + audioEncoderGuid);

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                m_liveAudioDecoder?.StartListeningAudio(audioEncoderGuid);
            });
        }

        public void StartLiveVideo(Guid cameraGuid)
        {
            m_logger.TraceDebug("Calling StartLiveVideo cameraGuid: " + cameraGuid);

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                m_currentCameraGuid = cameraGuid; // Set before calling StartLiveVideo to ensure EBlocking events is catch in case the camera is already stream elsewhere.

                // The blocking check runs before the control starts so an already blocked camera
                // is reported right away; it repeats when the device reports it has started.
                ValidateCameraBlocking(false);

                m_gxVideoLive?.StartLiveVideo(cameraGuid);
            });
        }

        public void StopListeningLiveAudio()
        {
            m_logger.TraceDebug("Calling StopListeningLiveAudio");

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                m_liveAudioDecoder?.StopListeningAudio();
            });
        }

        public void StopLiveVideo()
        {
            m_logger.TraceDebug("Calling StopLiveVideo");

            // Cleared on the caller's thread at once, ahead of the queued stop, so blocking checks
            // that run afterwards report nothing.
            m_currentCameraGuid = Guid.Empty;

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                if (m_gxVideoLive != null)
                {
                    m_gxVideoLive.StopLiveVideo();
                    ResetFramesReceived();
                }
            });
        }

        /// <summary>
        /// Only queues the stop; Dispose calls it before posting its own release block.
        /// </summary>
        public void StopPlayback()
        {
            m_logger.TraceDebug("Calling StopPlayback");


            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                if (m_gxVideoPlayback != null)
                {
                    m_gxVideoPlayback.Stop();
                    ResetFramesReceived();
                }
            });
        }

        /// <summary>
        /// The handler delegate is captured when this is called, so subscribers added before the
        /// media thread runs it are not included; ExecuteOnMediaThread needs Initialize to have set
        /// m_mediaContext.
        /// </summary>
        protected void InvokeOnMediaThread(EventHandler handler, EventArgs eventArgs)
        {
            m_mediaContext.ExecuteOnMediaThread(() => handler.Raise(this, eventArgs));
        }

        protected void InvokeOnMediaThread<TEventArgs>(EventHandler<TEventArgs> handler, TEventArgs eventArgs) where TEventArgs : EventArgs
        {
            m_mediaContext.ExecuteOnMediaThread(() => handler.Raise(this, eventArgs));
        }

        /// <summary>
        /// Enable Telnet interface on the current Omnicast player
        /// </summary>
        /// <param name="serverPort">The port to use on the server. Use the empty string to use default port.</param>
        /// <returns>A description text describing the outcome of the command</returns>
        [UserCommand("Media player commands")]
        [DebugMethod(DisplayName = "EnableTelnetServer", Description = "Enable/Start a telnet server for the current Omnicast player")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "serverPort", Justification = "This is a user exposed debug command")]
        internal static string EnableTelnetServer(string serverPort)
        {
            // Null or empty input selects the server's default port; anything else must parse as a
            // value from 0 to 65535.
            ushort port;
            if (string.IsNullOrEmpty(serverPort))
            {
                port = (ushort)TelnetServer.DefaultPort;
            }
            else
            {
                if (!ushort.TryParse(serverPort, out port))
                {
                    return "server port must be a valid numeric value for a port";
                }
            }

            // Start failures are returned as text, including the full exception, rather than
            // thrown.
            try
            {
                TelnetServer.Instance.StartServer(port);
            }
            catch (Exception ex)
            {
                return $"Could not start Telnet server on port {port} : {ex.Message}\r\n\r\n{ex}";
            }

            return $"Telnet server started successfully on port {port}";
        }

        /// <summary>
        /// Rejects a missing result, an empty version or an empty camera Guid; other fields such as
        /// directory and credentials are not checked here.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This is an UnmanagedFunctionPointer that we build at runtime, VS analyzer smoke needs to be fixed.")]
        private static bool ValidateOmnicastInfos(OmnicastUrlInformation omnicastConnectionInfos)
        {
            if (omnicastConnectionInfos == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(omnicastConnectionInfos.Version))
            {
                return false;
            }

            if (omnicastConnectionInfos.CameraGuid == Guid.Empty)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Subscribes the live control's eight handlers; DetachLiveEvents removes the same eight.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This is an UnmanagedFunctionPointer that we build at runtime, VS analyzer smoke needs to be fixed.")]
        private unsafe void AttachLiveEvents()
        {
            if (m_gxVideoLive != null)
            {
                m_gxVideoLive.YuvVideoFrameReceived += OnYuvVideoFrameReceivedOmnicast;
                m_gxVideoLive.RgbVideoFrameReceived += OnRgbVideoFrameReceivedOmnicast;
                m_gxVideoLive.BitRateReceived += OnBitRateReceived;
                m_gxVideoLive.VideoFormatNotSupported += OnVideoFormatNotSupported;
                m_gxVideoLive.FrameDecoded += OnFrameDecoded;
                m_gxVideoLive.VirtualCameraNoOutputReceived += OnVirtualCameraNoOutputReceived;
                m_gxVideoLive.DeviceStarted += OnLiveVideoStarted;
                m_gxVideoLive.VideoStopped += OnLiveVideoStopped;
            }
        }

        /// <summary>
        /// Subscribes the playback control's nine handlers; DetachPlaybackEvents removes the same
        /// nine.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This is an UnmanagedFunctionPointer that we build at runtime, VS analyzer smoke needs to be fixed.")]
        private unsafe void AttachPlaybackEvents()
        {
            if (m_gxVideoPlayback != null)
            {
                m_gxVideoPlayback.YuvVideoFrameReceived += OnYuvVideoFrameReceivedOmnicast;
                m_gxVideoPlayback.RgbVideoFrameReceived += OnRgbVideoFrameReceivedOmnicast;
                m_gxVideoPlayback.RenderingStarted += OnPlaybackRenderingStarted;
                m_gxVideoPlayback.AsyncSequenceOpened += OnAsynchSequenceOpened;
                m_gxVideoPlayback.FrameReceived += OnFrameReceived;
                m_gxVideoPlayback.BitRateReceived += OnBitRateReceived;
                m_gxVideoPlayback.VideoFormatNotSupported += OnVideoFormatNotSupported;
                m_gxVideoPlayback.VideoPlaybackStateChanged += OnVideoPlayerStateChanged;
                m_gxVideoPlayback.NetworkChannelClosed += OnNetworkChannelClosed;
            }
        }

        /// <summary>
        /// Takes a slot first and gives it back if that overshoots MaximumFrameQueued; with three
        /// frames pending, the fourth caller sees 4, decrements back to 3 and is refused.
        /// </summary>
        private bool CanPost()
        {
            bool canPost = Interlocked.Increment(ref m_postedCount) <= MaximumFrameQueued;
            if (!canPost)
            {
                Interlocked.Decrement(ref m_postedCount);
            }
            return canPost;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This is an UnmanagedFunctionPointer that we build at runtime, VS analyzer smoke needs to be fixed.")]
        private unsafe void DetachLiveEvents()
        {
            if (m_gxVideoLive != null)
            {
                m_gxVideoLive.RgbVideoFrameReceived -= OnRgbVideoFrameReceivedOmnicast;
                m_gxVideoLive.YuvVideoFrameReceived -= OnYuvVideoFrameReceivedOmnicast;
                m_gxVideoLive.BitRateReceived -= OnBitRateReceived;
                m_gxVideoLive.VideoFormatNotSupported -= OnVideoFormatNotSupported;
                m_gxVideoLive.FrameDecoded -= OnFrameDecoded;
                m_gxVideoLive.VirtualCameraNoOutputReceived -= OnVirtualCameraNoOutputReceived;
                m_gxVideoLive.DeviceStarted -= OnLiveVideoStarted;
                m_gxVideoLive.VideoStopped -= OnLiveVideoStopped;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This is an UnmanagedFunctionPointer that we build at runtime, VS analyzer smoke needs to be fixed.")]
        private unsafe void DetachPlaybackEvents()
        {
            if (m_gxVideoPlayback != null)
            {
                m_gxVideoPlayback.YuvVideoFrameReceived -= OnYuvVideoFrameReceivedOmnicast;
                m_gxVideoPlayback.RgbVideoFrameReceived -= OnRgbVideoFrameReceivedOmnicast;
                m_gxVideoPlayback.RenderingStarted -= OnPlaybackRenderingStarted;
                m_gxVideoPlayback.AsyncSequenceOpened -= OnAsynchSequenceOpened;
                m_gxVideoPlayback.FrameReceived -= OnFrameReceived;
                m_gxVideoPlayback.BitRateReceived -= OnBitRateReceived;
                m_gxVideoPlayback.VideoPlaybackStateChanged -= OnVideoPlayerStateChanged;
                m_gxVideoPlayback.NetworkChannelClosed -= OnNetworkChannelClosed;
                m_gxVideoPlayback.VideoFormatNotSupported -= OnVideoFormatNotSupported;
            }
        }

        /// <summary>
        /// Gets the list of archivers
        /// </summary>
        /// <returns>A list of archivers</returns>
        private List<Guid> GetArchiversList()
        {
            // Scans every source entity and keeps those whose application type is a primary or
            // secondary recording archiver, in the proxy's order.
            List<Guid> guidsList = GxProxyWrapper.Proxy.GetEntityList(GxEntityType.SourceEntity);
            List<Guid> archiversList = new List<Guid>();

            foreach (Guid entityGuid in guidsList)
            {
                IGxEntity entity = GxProxyWrapper.Proxy.GetEntity(entityGuid);
                if (entity.ApplicationType == GxAppType.ArchiverRecording ||
                    entity.ApplicationType == GxAppType.ArchiverSecondaryRecording)
                {
                    archiversList.Add(entity.Guid);
                }
            }
            return archiversList;
        }

        /// <summary>
        /// Speed is passed unchanged to the playback control on the pump.
        /// </summary>
        public void FastForwardKeyFrame(int speed)
        {
            m_logger.TraceDebug("Calling FastForwardKeyFrame with speed=" + speed);

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                m_gxVideoPlayback?.FastForwardKeyFrame(speed);
            });
        }

        public void FastReverseKeyFrame(int speed)
        {
            m_logger.TraceDebug("Calling FastReverseKeyFrame with speed=" + speed);

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                m_gxVideoPlayback?.FastReverseKeyFrame(speed);
            });
        }

        /// <summary>
        /// Queued on the pump; without a playback control the call does nothing, and Play behaves
        /// the same way.
        /// </summary>
        public void Pause()
        {
            m_logger.TraceDebug("Calling InternalPause");

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                m_gxVideoPlayback?.Pause();
            });
        }

        public void Play()
        {
            m_logger.TraceDebug("Calling InternalPlay");

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                m_gxVideoPlayback?.Play();
            });
        }

        /// <summary>
        /// Pairs with each successful CanPost at the release points in the frame callbacks.
        /// </summary>
        private void ReleasePost()
        {
            Interlocked.Decrement(ref m_postedCount);
        }

        /// <summary>
        /// Maps the absolute nominal speed to the band whose upper bound is at or above it, so
        /// direction is dropped: 0.3 falls in (0.25, 0.33] and becomes Sp33, 1.5 becomes Sp200, 7
        /// becomes Sp1000. Zero maps to Sp12, and anything above 100 sends no command.
        /// </summary>
        public void SetPlaySpeed(PlaySpeed speed)
        {
            m_logger.TraceDebug("SetPlaySpeed speed=" + speed);

            float speedValue = Convert.ToSingle(Math.Abs(speed.NominalSpeedValue));

            if (speedValue >= 0.0f && speedValue <= 0.125f)
            {
                SetPlaySpeed(PlaybackSpeed.Sp12);
                return;
            }

            if (speedValue > 0.125f && speedValue <= 0.25f)
            {
                SetPlaySpeed(PlaybackSpeed.Sp25);
                return;
            }

            if (speedValue > 0.25f && speedValue <= 0.33f)
            {
                SetPlaySpeed(PlaybackSpeed.Sp33);
                return;
            }

            if (speedValue > 0.33f && speedValue <= 0.5f)
            {
                SetPlaySpeed(PlaybackSpeed.Sp50);
                return;
            }

            if (speedValue > 0.5f && speedValue <= 1f)
            {
                SetPlaySpeed(PlaybackSpeed.Sp100);
                return;
            }

            if (speedValue > 1f && speedValue <= 2f)
            {
                SetPlaySpeed(PlaybackSpeed.Sp200);
                return;
            }

            if (speedValue > 2f && speedValue <= 3f)
            {
                SetPlaySpeed(PlaybackSpeed.Sp300);
                return;
            }

            if (speedValue > 3f && speedValue <= 4f)
            {
                SetPlaySpeed(PlaybackSpeed.Sp400);
                return;
            }

            if (speedValue > 4f && speedValue <= 10f)
            {
                SetPlaySpeed(PlaybackSpeed.Sp1000);
                return;
            }

            if (speedValue > 10f && speedValue <= 20f)
            {
                SetPlaySpeed(PlaybackSpeed.Sp2000);
                return;
            }

            if (speedValue > 20f && speedValue <= 40f)
            {
                SetPlaySpeed(PlaybackSpeed.Sp4000);
                return;
            }

            if (speedValue > 40f && speedValue <= 100f)
            {
                SetPlaySpeed(PlaybackSpeed.Sp10000);
            }
        }

        /// <summary>
        /// Queues the chosen step on the pump; ignored without a playback control.
        /// </summary>
        private void SetPlaySpeed(PlaybackSpeed speed)
        {
            m_logger.TraceDebug("Calling SetPlayspeed speed=" + speed);

            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                m_gxVideoPlayback?.SetPlaySpeed(speed);
            });
        }

        /// <summary>
        /// Drops the oldest entries until there is room, so a burst of announcements without pixels
        /// keeps only the newest; with a configured length of 2, times t1, t2, t3 leave t2 and t3.
        /// </summary>
        private void EnqueueFrameReceived(DateTime frameTime, bool isLive)
        {
            while (m_latestFramesReceived.Count >= MediaPlayerStaticConfiguration.Default.OmnicastLastFrameReceivedQueueLength)
            {
                m_latestFramesReceived.Dequeue();
            }

            m_latestFramesReceived.Enqueue(Tuple.Create(frameTime, isLive));
        }

        /// <summary>
        /// Called after every seek, step and stop so stale timestamps are not paired with later
        /// pixels.
        /// </summary>
        private void ResetFramesReceived()
        {
            m_latestFramesReceived.Clear();
        }

        /// <summary>
        /// Acts only while a camera is set and the proxy is logged on, then raises CameraBlocked or
        /// CameraUnblocked from the entity's current state, so the same event can be raised
        /// repeatedly.
        /// </summary>
        private void ValidateCameraBlocking(bool videoStarted)
        {
            if (m_currentCameraGuid != Guid.Empty && GxProxyWrapper.Proxy.IsLoggedOn)
            {
                if (GxProxyWrapper.Proxy.GetEntity(m_currentCameraGuid).IsBlocked())
                {
                    InvokeOnMediaThread(CameraBlocked, EventArgs.Empty);
                }
                else
                {
                    InvokeOnMediaThread(CameraUnblocked, EventArgs.Empty);
                }
            }
        }
    }
}
