// Stand-in (device): what the renderless live and playback Gx controls share: a frame source that makes
// frames of the camera's size at the camera's rate (as given to GxDirectoryStandIn) and raises them as the
// controls' RGB or YUV events.
using System;
using System.Threading;
using Lantedor.Omnicast.Sdk.Events;
using Lantedor.Omnicast.Sdk.Types;

namespace Lantedor.Omnicast.Sdk.Controls.WPF
{
    public unsafe delegate void RgbVideoFrameReceivedEventHandler(object sender, byte* framedata, int framesize, int rawwidth, int rawheight, int viewablewidth, int viewableheight);

    public unsafe delegate void YuvVideoFrameReceivedEventHandler(object sender, byte* py, int stridey, byte* pu, byte* pv, int strideuv, int rawwidth, int rawheight, bool isyuv422);

    public abstract class GxVideoControl : IDisposable
    {
        private readonly object m_lock = new object();
        private Timer m_timer;

        public event EventHandler<BitRateReceivedEventArgs> BitRateReceived;
        public event EventHandler<FrameRateReceivedEventArgs> FrameRateReceived;
        public event RgbVideoFrameReceivedEventHandler RgbVideoFrameReceived;
        public event EventHandler VideoFormatNotSupported;
        public event YuvVideoFrameReceivedEventHandler YuvVideoFrameReceived;

        public GxRenderingMode RenderingMode { get; set; }
        public int UnusedTimeInMinutes { get; set; }
        public bool IsDisposed { get; private set; }
        protected GxUIProxy Proxy { get; private set; }
        protected GxEntity Camera { get; private set; }

        public void Initialize(GxUIProxy proxy)
        {
            Proxy = proxy;
        }

        public virtual void Dispose()
        {
            StopFrames();
            IsDisposed = true;
        }

        /// <summary>Starts the frames of the given camera; false when the directory does not know it.</summary>
        protected bool StartFrames(Guid cameraGuid)
        {
            StopFrames();
            Camera = Proxy != null && Proxy.IsLoggedOn ? GxDirectoryStandIn.FindEntity(cameraGuid) : null;
            if (Camera == null)
                return false;
            FrameRateReceived?.Invoke(this, new FrameRateReceivedEventArgs(Camera.FrameRate));
            BitRateReceived?.Invoke(this, new BitRateReceivedEventArgs(Camera.Width * Camera.Height * 12.0 * Camera.FrameRate / 1000.0));
            lock (m_lock)
                m_timer = new Timer(s => SendFrame(), null, 0, Math.Max(1, (int)(1000 / Camera.FrameRate)));
            return true;
        }

        protected void StopFrames()
        {
            lock (m_lock)
            {
                if (m_timer != null)
                {
                    m_timer.Dispose();
                    m_timer = null;
                }
            }
        }

        /// <summary>Time stamp of the next frame; null stops the frames.</summary>
        protected abstract DateTime? NextFrameTime();

        protected abstract void OnFrameSent(DateTime frameTime);

        /// <summary>Makes one frame (a grey level that moves with time) and raises it in the rendering mode asked.</summary>
        protected unsafe void SendFrame()
        {
            GxEntity camera = Camera;
            DateTime? time = NextFrameTime();
            if (camera == null || time == null)
            {
                StopFrames();
                return;
            }

            // Every frame in this stub is one flat grey level that steps once per 40 ms of frame
            // time, with chroma at 128 in YUV or every fourth byte at 255 in RGB, unlike the SDK,
            // which delivers the camera's decoded picture.
            int width = camera.Width, height = camera.Height;
            byte level = (byte)(time.Value.Ticks / TimeSpan.TicksPerMillisecond / 40 % 256);
            if (RenderingMode == GxRenderingMode.YuvRenderless)
            {
                var y = new byte[width * height];
                var uv = new byte[width * height / 2];
                for (int i = 0; i < y.Length; i++) y[i] = level;
                for (int i = 0; i < uv.Length; i++) uv[i] = 128;
                fixed (byte* py = y, pu = uv, pv = &uv[uv.Length / 2])
                    YuvVideoFrameReceived?.Invoke(this, py, width, pu, pv, width / 2, width, height, false);
            }
            else if (RenderingMode == GxRenderingMode.RgbRenderless)
            {
                var rgb = new byte[width * height * 4];
                for (int i = 0; i < rgb.Length; i++) rgb[i] = (i & 3) == 3 ? (byte)255 : level;
                fixed (byte* p = rgb)
                    RgbVideoFrameReceived?.Invoke(this, p, rgb.Length, width, height, width, height);
            }
            else
            {
                VideoFormatNotSupported?.Invoke(this, EventArgs.Empty);
            }
            OnFrameSent(time.Value);
        }
    }
}
