// Stand-in (renderer): the media host's WPF renderer. The player writes each RGB32 frame into the shared
// memory the renderer names when it is initialized; the renderer shows it in the video container and keeps
// the last image for snapshots. This stand-in keeps the memory and the last image, and draws nothing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.MemoryMappedFiles;
using System.Windows.Controls;

namespace Lantedor.Media.Rendering
{
    public class InteropBitmapRenderer : IDisposable
    {
        private MemoryMappedFile m_memory;
        private bool m_renderingEnabled;

        public event EventHandler FrameRendered;
        public event EventHandler<RendererInitializedEventArgs> RendererInitialized;
        public event EventHandler RenderingFailure;

        private Canvas m_container;
        private bool m_stretchVideo;

        public Size RawVideoSize { get; set; }
        public Size ViewableSize { get; set; }

        public void InitializeControls(Canvas container, bool stretchVideo)
        {
            m_container = container;
            m_stretchVideo = stretchVideo;
        }

        public object Copy()
        {
            return new InteropBitmapRenderer { m_container = m_container, m_stretchVideo = m_stretchVideo, RawVideoSize = RawVideoSize, ViewableSize = ViewableSize };
        }

        /// <summary>Makes the shared memory for frames of the raw size and tells its name.</summary>
        public void CleanAndInit()
        {
            CleanRenderer();
            int frameSize = Math.Max(1, RawVideoSize.Width * RawVideoSize.Height * 4);
            string name = "InteropBitmapRenderer_" + Guid.NewGuid().ToString("N");
            try
            {
                m_memory = MemoryMappedFile.CreateNew(name, frameSize);
            }
            catch (Exception)
            {
                RenderingFailure?.Invoke(this, EventArgs.Empty);
                return;
            }
            RendererInitialized?.Invoke(this, new RendererInitializedEventArgs(name, frameSize));
        }

        public void CleanRenderer()
        {
            m_renderingEnabled = false;
            if (m_memory != null)
            {
                m_memory.Dispose();
                m_memory = null;
            }
        }

        public void EnableRendering()
        {
            m_renderingEnabled = true;
        }

        /// <summary>Takes the frame now in the shared memory as the one shown; false when there is none.</summary>
        public bool InvalidateInteropBitmap()
        {
            if (!m_renderingEnabled || m_memory == null)
                return false;
            FrameRendered?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>The last frame as a bitmap of the raw size.</summary>
        public Bitmap GetLastImage()
        {
            if (m_memory == null)
                return null;
            var bitmap = new Bitmap(RawVideoSize.Width, RawVideoSize.Height, PixelFormat.Format32bppRgb);
            BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, RawVideoSize), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
            var pixels = new byte[data.Stride * data.Height];
            using (var view = m_memory.CreateViewAccessor())
                view.ReadArray(0, pixels, 0, Math.Min(pixels.Length, (int)view.Capacity));
            System.Runtime.InteropServices.Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            bitmap.UnlockBits(data);
            return bitmap;
        }

        // What follows places and sizes the image in the container; this stand-in draws nothing.
        public void SetVideoSize(System.Windows.Size videoSize) { }
        public void SetViewWindow(int left, int top, int width, int height) { }
        public void ClearViewWindow() { }
        public void CancelCurrentFrameRendering() { }
        public void EnsureVisibility() { }
        public void PrepareVideoContainer() { }
        public void CleanVideoContainer() { m_container = null; }
        public void RegisterAdditionnalRenderingSurface(Canvas renderingSurface) { }
        public void SetAdditionnalRenderingSurfaceSource() { }

        public void Dispose()
        {
            CleanRenderer();
        }
    }

    public class RendererInitializedEventArgs : EventArgs
    {
        public RendererInitializedEventArgs(string sharedMemoryName, int frameSizeInBytes)
        {
            SharedMemoryName = sharedMemoryName;
            FrameSizeInBytes = frameSizeInBytes;
        }

        public int FrameSizeInBytes { get; private set; }
        public string SharedMemoryName { get; private set; }
    }
}
