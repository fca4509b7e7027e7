/*
 * Adapts a video sink activity to the IDataSink interface used for Omnicast playback. Frames
 * pushed through Add go into the activity stamped with the current generation, and the player
 * pulls them back out through TakeOne. The activity starts asynchronously in the constructor;
 * until that start completes, incoming frames are released and TakeOne returns null. Live, stop,
 * seek and speed requests run synchronously on the activity and may change the generation stamped
 * on later frames. The empty, full and wait checks are all derived from the activity's decoded
 * buffer count.
 */
using Lantedor.Concurrency.Graph;
using Lantedor.Concurrency.Messages;
using Lantedor.Concurrency.Pipelines;
using Lantedor.Diagnostics.Logging;
using Lantedor.Media;
using Lantedor.Media.Activities;
using Lantedor.Media.Activities.Sinks;
using Lantedor.Media.Common;
using Lantedor.Media.Core.Session;
using Lantedor.Media.Core.Timing;
using Lantedor.Media.Events;
using Lantedor.Media.Events.Graph;
using Lantedor.Media.Rendering.Sinks.Buffering;
using Lantedor.Media.Rendering.Sinks;
using Lantedor.Memory;
using Lantedor.Net.Streaming.Sdp;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Utils;
using Lantedor.VideoSurveillance.PlaybackCache;
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Concurrency.Pipelines.Filters;
using Lantedor.Media.Core;
using Lantedor.Media.Video.Decoding;

namespace Lantedor.MediaExtensions.Omnicast.Engine
{
    internal class OmnicastDataSink : IDataSink
    {
        private readonly IBufferPool m_bufferPool;
        private readonly OmnicastDecodedDataSinkActivity m_dataSink;
        private readonly ILogger m_logger;
        private bool m_isDisposed;
        /// <summary>
        /// Set only after EndStart succeeds; it gates both Add and TakeOne.
        /// </summary>
        private bool m_started;

        public event EventHandler<BufferStateChangedEventArgs> BufferStateChange;

        /// <inheritdoc />
        public bool SupportsAsyncRequests
        {
            get { return false; }
        }

        public event EventHandler BufferCleared;

        /// <summary>
        /// Stamped on every frame passed to the activity. It is replaced whenever a processed
        /// control message carries a generation update.
        /// </summary>
        private Generation m_dataGeneration = Generation.None;

        public OmnicastDataSink(IMediaPlayerConfiguration configuration)
        {
            // The pool name includes the media context id, so each context gets its own pool. The
            // pool is handed to the activity and disposed only after the activity has stopped.
            m_bufferPool = new MemoryBufferPool(string.Format("OmnicastSink_{0}", configuration.MediaContext.ContextId));
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
            var activityParameters = new ActivityParameters
            {
                { "ActivityName", "TimingLoop" },
                { "GraphName", "OmnicastSink" },
                { "FriendlyName", configuration.MediaContext.ContextId },
                { "BufferPool", m_bufferPool }
            };

            m_dataSink = new OmnicastDecodedDataSinkActivity(activityParameters);
            m_dataSink.BufferCleared += OnDataSinkBufferCleared;
            // Registers this object as the activity's output receiver; Dispose removes the
            // registration.
            m_dataSink.OutputsTo(this);
            // Assigned before BeginStart so the activity has a session context when it starts.
            m_dataSink.SessionContext = new OmnicastSessionContext();
            m_dataSink.BeginStart(OnActivityStarted, null);
        }

        public void Dispose()
        {
            // Repeated calls do nothing.
            if (m_isDisposed)
            {
                return;
            }

            m_isDisposed = true;
            m_logger.Dispose();

            m_dataSink.BufferCleared -= OnDataSinkBufferCleared;
            m_dataSink.RemoveOutputReceiver(this);
            // Stopping is asynchronous, so the activity and the buffer pool are disposed in
            // OnActivityStopped rather than here.
            m_dataSink.BeginStop(OnActivityStopped, null);
        }

        private void OnActivityStarted(IAsyncResult ar)
        {
            // If EndStart throws, the exception is swallowed and m_started stays false. From then
            // on, Add keeps releasing frames and TakeOne keeps returning null.
            try
            {
                m_dataSink.EndStart(ar);
                m_started = true;
            }
            catch (Exception)
            {
            }
        }

        private void OnActivityStopped(IAsyncResult ar)
        {
            // The activity and pool are disposed even when EndStop throws.
            try
            {
                m_dataSink.EndStop(ar);
            }
            catch (Exception)
            {
            }

            m_dataSink.Dispose();
            m_bufferPool.Dispose();
        }

        private void OnDataSinkBufferCleared(object sender, EventArgs e)
        {
            BufferCleared.Raise(this, e);
        }

        public bool Add(IVideoFrame frame, SourceSequence sequence)
        {
            // No one else will take ownership of the frame before the start completes, so it is
            // released here. Returning true has the same meaning as CanStopAwaiting returning
            // true.
            if (!m_started)
            {
                frame.Release();
                return true;
            }

            m_dataSink.ReceiveInput(new PipelineData(frame, new PipelineDataContext(sequence)) { Generation = m_dataGeneration });
            // Returns true while the activity holds at most one decoded buffer.
            return CanStopAwaiting();
        }

        public void PlayLive()
        {
            ProcessControlMessageSynchronously(new SwitchToLiveMessage(null, null));
        }

        public void StopLiveVideo()
        {
            ProcessControlMessageSynchronously(new StopMessage(new AsyncResult()));
        }

        private void ProcessControlMessageSynchronously(IControlMessage message)
        {
            // The activity processes the message before the generation is read, so frames added
            // after this call carry the new generation.
            m_dataSink.ProcessControlMessageSynchronously(message);

            var generationUpdate = message as IGenerationUpdateMessage;
            if (generationUpdate != null)
            {
                m_dataGeneration = generationUpdate.CurrentGeneration;
            }
        }

        public void Seek(DateTime seekTime, PlaySpeed playSpeed, Generation generation)
        {
            ProcessControlMessageSynchronously(new SeekMessage(seekTime, playSpeed, playSpeed, generation, null));
        }

        public void SetPlaySpeed(PlaySpeed previousSpeed, PlaySpeed currentSpeed)
        {
            ProcessControlMessageSynchronously(new PlaySpeedControlMessage(previousSpeed, currentSpeed));
        }

        /// <summary>
        ///     Retrieve the next buffer in line.
        /// </summary>
        /// <param name="currentTime">The current time.</param>
        /// <returns>A <see cref="SinkBuffer" /> or null if none is available.</returns>
        public SinkBuffer TakeOne(DateTime? currentTime)
        {
            if (!m_started)
            {
                return null;
            }

            var sinkBuffer = m_dataSink.TakeOne(currentTime);
            if (sinkBuffer != null)
            {
                m_logger.Performance?.Trace("TakeOne. CurrentTime: {0}, BufferTime: {1}", currentTime.ToLogTime(true), sinkBuffer.Timestamp.ToLogTime(true));
            }
            return sinkBuffer;
        }

        public void AcknowledgeState(BufferEmptyMessage message)
        {
            m_dataSink.AcknowledgeState(message);
        }

        public bool HasAvailableData(Generation generation)
        {
            return m_dataSink.HasAvailableData(generation);
        }

        /// <summary>
        /// Always throws, consistent with SupportsAsyncRequests returning false.
        /// </summary>
        public Task<SinkBuffer> TakeOneAsync(Func<DateTime?> currentTime, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        IControlMessageReceiver IControlMessageSender.MessageReceiver
        {
            // The assigned value is ignored.
            set { }
        }

        bool IMessageSink<IGraphEvent>.ReceiveInput(IGraphEvent message)
        {
            // Only buffer state changes are forwarded, as BufferStateChange. Every other graph
            // event is dropped, and true is returned either way.
            var bufferStateChange = message as BufferStateChangedEventArgs;
            if (bufferStateChange != null)
            {
                BufferStateChange.Raise(this, bufferStateChange);
            }

            return true;
        }

        int IMessageSink<IGraphEvent>.PendingTasks
        {
            get { return 0; }
        }

        /// <summary>
        ///     Refreshes the generation.
        /// </summary>
        public void RefreshGeneration()
        {
        }

        public bool CanStopAwaiting()
        {
            return m_dataSink.DecodedBufferCount() <= 1;
        }

        public bool IsEmpty
        {
            get { return m_dataSink.DecodedBufferCount() == 0; }
        }

        public bool IsFull()
        {
            // The anti-jitter length in seconds is multiplied by the maximum live frame rate, plus
            // one, then truncated with a floor of 2. For example, 0.5 s at 30 fps gives 16, so the
            // sink reports full at 17 decoded buffers.
            var duration = GlobalMediaConfiguration.AntijitterBufferLength.TotalSeconds * MediaPlayerStaticConfiguration.Default.MaximumLiveFrameRate + 1;
            var max = Math.Max(2, (int)duration);

            return m_dataSink.DecodedBufferCount() > max;
        }

        public void SetLoopRange(DateTimeRange loopRange)
        {
            m_dataSink.SetLoopRange(loopRange);
        }

        /// <summary>
        /// Dummy session context needed because the data sink activity requests the SessionDescriptor for
        /// performance reasons.
        /// </summary>
        private class OmnicastSessionContext : ISessionContext
        {
            public bool IsPlayingLiveStream => false;

            public PipelineConfiguration PipelineConfiguration
            {
                // A new configuration object is created on every read.
                get { return new DecodingPipelineConfiguration();}
                set { throw new NotSupportedException(); }
            }

            public SessionDescriptor Descriptor
            {
                get { return null; }
                set { throw new NotSupportedException(); }
            }

            public Guid MediaType
            {
                get { return StreamingType.Video; }
                set { /* Can't set anymore */ }
            }

            public Uri Uri
            {
                get { return null; }
                set { throw new NotSupportedException(); }
            }

            public ISessionContext Clone()
            {
                // MediaType's setter discards the value, unlike the other setters, which throw.
                // That is why this assignment does not fail, and the clone still reports the video
                // type from its getter.
                return new OmnicastSessionContext
                {
                    MediaType = MediaType
                };
            }
        }
    }

    internal class OmnicastDecodedDataSinkActivity : VideoDataSinkActivity
    {
        public OmnicastDecodedDataSinkActivity(ActivityParameters parameters) : base(parameters, 1)
        {
        }

        public void ProcessControlMessageSynchronously(IControlMessage controlMessage)
        {
            bool transmitToTheNextActivity;
            // Waits up to 10 seconds for the asynchronous processing. On timeout it throws
            // TimeoutException, and the synchronous step below is skipped.
            if (!ProcessControlMessageAsync(controlMessage).Wait(10000))
            {
                throw new TimeoutException("Could not process message fast enough. Player does not seem to be running normally.");
            }

            // After the asynchronous path finishes, the message also goes through the logging
            // ProcessControlMessage override below; its transmit flag is not used.
            ProcessControlMessage(controlMessage, out transmitToTheNextActivity);
        }

        public int DecodedBufferCount()
        {
            // The size of ProductionBuffers; OmnicastDataSink's IsEmpty, IsFull and
            // CanStopAwaiting all depend on it.
            return ProductionBuffers.Count;
        }

        protected override void ProcessControlMessage(IControlMessage message, out bool transmitToTheNextActivity)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.TraceDebug("Control message received: {0}", message.GetType().Name);
            }

            base.ProcessControlMessage(message, out transmitToTheNextActivity);
        }

        protected override VideoSinkBuffersKind SelectMostAdaptedBuffersKind(PlaySpeed playSpeed, SdpMediaParameters parameters)
        {
            // Mixed is replaced by Decoded; any other kind chosen by the builder is kept.
            VideoSinkBuffersKind kind = VideoSinkBuffersBuilder.SelectMostAdapted(playSpeed, parameters);
            if (kind == VideoSinkBuffersKind.Mixed)
            {
                return VideoSinkBuffersKind.Decoded;
            }

            return kind;
        }
    }
}
