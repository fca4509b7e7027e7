using System;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    ///     Represents a media source filter.
    /// </summary>
    /// <remarks>
    ///     A new instance can be created from the static method EntityConfiguration.CreateVideoSourceFilter via 
    ///     member CreateVideoSourceFilterMethod of Camera and DecodePartition.
    /// </remarks>
    public sealed class VideoSourceFilter : VideoSourceFilterBase, IDisposable
    {
        private bool m_disposed;

        /// <summary>
        ///     Gets the lantedor base instance
        /// </summary>
        protected internal Lantedor.Sdk.Media.VideoSourceFilter VideoSourceFilterInstance { get; protected set;}

        #region Internal code
        /// <summary>
        /// Both properties point at the same object so either conversion to the internal form
        /// returns it.
        /// </summary>
        internal VideoSourceFilter(Lantedor.Sdk.Media.VideoSourceFilter instance)
            : base(instance)
        {
            VideoSourceFilterInstance = instance;
            VideoSourceFilterBaseInstance = instance;
        }

        #region FrameDecoded event Sink/Pump Pattern

        /// <summary>
        /// Subscribers are kept here, while the wrapped filter holds a single OnFrameDecoded
        /// handler whatever their number.
        /// </summary>
        private event EventHandler<FrameDecodedEventArgs> FrameDecodedInternal;
        /// <summary>
        /// A Frame has been decoded.
        /// </summary>
        /// <remarks>
        /// AccessToDecodedFrames must be set in VideoSourceFileterBase.FeatureCapabilities property.
        /// This event should not be use directly. This event may be remove soon. 
        /// </remarks>
        public event EventHandler<FrameDecodedEventArgs> FrameDecoded
        {
            add
            {
                // Hooks the wrapped filter only for the first subscriber, so it never calls
                // OnFrameDecoded more than once per frame.
                if (FrameDecodedInternal == null)
                {
                    VideoSourceFilterInstance.FrameDecoded += OnFrameDecoded;
                }

                FrameDecodedInternal += value;
            }
            remove
            {
                FrameDecodedInternal -= value;

                // Unhooks once the last subscriber has gone, so the wrapped filter stops calling
                // back into this wrapper.
                if (FrameDecodedInternal == null)
                {
                    VideoSourceFilterInstance.FrameDecoded -= OnFrameDecoded;
                }
            }
        }

        /// <summary>
        ///     Forwards events from SDK.
        /// </summary>
        private void OnFrameDecoded(object sender, Lantedor.Sdk.Media.FrameDecodedEventArgs e)
        {
            // Copied to a local so a subscriber removed on another thread between the check and
            // the call cannot make it null.
            var eventToRaise = FrameDecodedInternal;
            if (eventToRaise == null) return;

            // Frames from the wrapped filter are reported with this wrapper as sender; any other
            // sender is converted on its own.
            if (object.ReferenceEquals(sender, VideoSourceFilterInstance))
            {
                eventToRaise(this, e.ToBridge());
                return;
            }

            eventToRaise(sender.TryConvertToBridge(), e.ToBridge());
}
        #endregion
        #endregion        

        #region Public code

        /// <summary>
        ///     Default constructor for VideoSourceFilter. 
        /// </summary>
        public VideoSourceFilter()
            : this(new Lantedor.Sdk.Media.VideoSourceFilter())
        {
        }     
        #endregion

        #region Dispose Logic
        /// <summary>
        ///     Dispose the managed and unmanaged ressources used by object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                // Unhooked before disposing the wrapped filter so no frame is forwarded during or
                // after its disposal.
                VideoSourceFilterInstance.FrameDecoded -= OnFrameDecoded; 

                if (disposing)
                {
                    VideoSourceFilterInstance.Dispose();
                }
                
                VideoSourceFilterInstance.FrameDecoded -= OnFrameDecoded; 
                // Cleared only after both unhooks, which need the instance; further use after
                // disposal then throws.
                VideoSourceFilterInstance = null;
                m_disposed = true;
            }
        }
        #endregion

    }
}
