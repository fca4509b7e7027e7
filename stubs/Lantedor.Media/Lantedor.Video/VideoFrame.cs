// Stand-in (media engine): a decoded frame of the stand-in video source. Its picture (32-bit BGRX: a colour
// ramp with a bar that moves one step a frame) is drawn into a buffer of the pool when it is made stand-alone.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Lantedor.Memory;
using Lantedor.Platform.Interfaces.Video;

namespace Lantedor.Video
{
    public class VideoFrame : IViewableFrame
    {
        private readonly long m_index;

        public VideoFrame(Size size, long index)
        {
            Size = size;
            m_index = index;
            FrameDimension = new FrameDimension { CroppedBufferResolution = size, StrideResolution = size };
        }

        public Size Size { get; }

        public FrameDimension FrameDimension { get; }

        /// <summary>A copy of the picture that lives on after the frame is released.</summary>
        public StandAloneFrame AsStandAloneFrame(ISharedBufferPool pool)
        {
            byte[] pixels = pool.Rent(Size.Width * Size.Height * 4);
            int bar = (int)(m_index * 4 % Math.Max(1, Size.Width));
            for (int y = 0; y < Size.Height; y++)
            {
                for (int x = 0; x < Size.Width; x++)
                {
                    int i = (y * Size.Width + x) * 4;
                    bool onBar = x >= bar && x < bar + 4;
                    pixels[i] = onBar ? (byte)255 : (byte)(x * 255 / Math.Max(1, Size.Width - 1));
                    pixels[i + 1] = onBar ? (byte)255 : (byte)(y * 255 / Math.Max(1, Size.Height - 1));
                    pixels[i + 2] = onBar ? (byte)255 : (byte)(m_index % 256);
                    pixels[i + 3] = 255;
                }
            }
            return new StandAloneFrame(pixels, Size.Width * Size.Height * 4, pool);
        }
    }

    /// <summary>The sizes of a frame's buffer.</summary>
    public class FrameDimension
    {
        public Size CroppedBufferResolution { get; set; }

        public Size StrideResolution { get; set; }
    }

    /// <summary>A frame's picture in a pooled buffer, given back to the pool when released.</summary>
    public class StandAloneFrame : IReferencableData
    {
        private byte[] m_pixels;
        private readonly int m_length;
        private readonly IBufferPool m_pool;

        internal StandAloneFrame(byte[] pixels, int length, IBufferPool pool)
        {
            m_pixels = pixels;
            m_length = length;
            m_pool = pool;
        }

        /// <summary>Copies the 32-bit picture to the bitmap bits, at most maxBytes.</summary>
        public void RenderToBitmap(IntPtr bits, int maxBytes)
        {
            byte[] pixels = m_pixels ?? throw new ObjectDisposedException(nameof(StandAloneFrame));
            Marshal.Copy(pixels, 0, bits, Math.Min(maxBytes, m_length));
        }

        public void Release()
        {
            if (m_pixels != null)
            {
                m_pool.Return(m_pixels);
                m_pixels = null;
            }
        }
    }
}
