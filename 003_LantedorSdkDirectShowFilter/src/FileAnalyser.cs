/*
 * Finds the frame size of a video file by playing it from the start until one frame is decoded.
 * Probe builds and initializes a media player proxy, subscribes two handlers, seeks and resumes,
 * then blocks. The handlers signal two auto-reset events that Probe waits on: one fires after Cx
 * and Cy are written, the other when playback stops or ends. Probe then stops playback, waits
 * briefly for the stop, unsubscribes and disposes the proxy, leaving the size in Cx and Cy.
 */
namespace Lantedor.Sdk.DirectShowFilter
{
    using Lantedor.Media;
    using Lantedor.Media.Common;
    using Lantedor.Media.Events;
    using Lantedor.Platform.Interfaces.Video;
    using Lantedor.Video.IO;
    using System;
    using System.Drawing;
    using System.Security;
    using System.Threading;

    internal class FileAnalyser : IDisposable
    {
        /// <summary>
        /// Set only after Cx and Cy are written, so Probe reads a complete size once this event
        /// wakes it.
        /// </summary>
        private AutoResetEvent m_eventFirstDecoded = new AutoResetEvent(false);
        /// <summary>
        /// Serves both as an exit for the first wait and as the stop confirmation after Stop.
        /// </summary>
        private AutoResetEvent m_eventStopped = new AutoResetEvent(false);

        public FileAnalyser()
        {
        }

        public void Dispose()
        {
        }

        private void OnPlayerStateChanged(object sender, PlayerStateChangedEventArgs e)
        {
            if (e.State == PlayerState.Stopped || e.State == PlayerState.End)
            {
                this.m_eventStopped.Set();
            }
        }

        private void OnVideoFrameDecoded(object sender, FrameReceivedEventArgs frea)
        {
            // The casts throw InvalidCastException if the arguments or frame content are not of
            // the expected types.
            DecodedFrameReceivedEventArgs args = (DecodedFrameReceivedEventArgs) frea;
            this.Cx = ((IViewableFrame) args.FrameContent).Size.Width;
            this.Cy = ((IViewableFrame) args.FrameContent).Size.Height;
            this.m_eventFirstDecoded.Set();
        }

        /// <summary>
        /// Blocks the calling thread until a frame is decoded or the player stops or reaches the
        /// end, so a file that never yields a frame returns once playback stops or ends.
        /// </summary>
        public void Probe(string file)
        {
            VideoFile videoFile = new VideoFile(file, false);
            MediaPlayerConfiguration mpc = new MediaPlayerConfiguration(MediaComponentUsage.G64File, new G64FileFilter(videoFile, null, Guid.Empty, null, Guid.Empty, Guid.Empty, null, null, null), null, null)
            {
                IsSmoothReversePlaybackEnabled = false
            };
            MediaPlayerProxy proxy = new MediaPlayerProxy(false, true, "Player");
            IAsyncResult asyncPlayer = proxy.BeginInitialize(mpc, null, null);
            // The Begin/End pair is called back to back, so initialization finishes before any
            // handler is attached.
            proxy.EndInitialize(asyncPlayer);
            proxy.IsLiveCachingEnabled = false;
            // Handlers are attached before Seek and Resume so the first decoded frame cannot be
            // missed.
            proxy.FrameReceived += new EventHandler<FrameReceivedEventArgs>(this.OnVideoFrameDecoded);
            proxy.PlayerStateChanged += new EventHandler<PlayerStateChangedEventArgs>(this.OnPlayerStateChanged);
            proxy.Seek(DateTime.MinValue);
            proxy.Resume();
            // No timeout is given, so this returns only when one of the two events is signaled.
            WaitHandle.WaitAny(new WaitHandle[] { this.m_eventFirstDecoded, this.m_eventStopped });
            proxy.Stop();
            // Waits up to 1000 ms, then continues whether or not a stop was reported.
            this.m_eventStopped.WaitOne(0x3e8);
            // Removal works with new delegate instances because delegates compare equal by target
            // and method.
            proxy.FrameReceived -= new EventHandler<FrameReceivedEventArgs>(this.OnVideoFrameDecoded);
            proxy.PlayerStateChanged -= new EventHandler<PlayerStateChangedEventArgs>(this.OnPlayerStateChanged);
            proxy.Dispose();
        }

        public int Cx { get; set; }

        public int Cy { get; set; }
    }
}
