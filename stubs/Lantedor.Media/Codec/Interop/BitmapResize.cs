// Stand-in (native resizer): scales a bitmap to another size and pixel depth (24 or 32 bits), by nearest
// neighbour, in managed code.
using System;
using System.Runtime.InteropServices;

namespace Lantedor.Codec.Interop
{
    public class BitmapResize : IDisposable
    {
        private bool m_initialized;
        private bool m_disposed;

        /// <summary>The native resizer loads its library from the given folder; this one needs nothing.</summary>
        public void Initialize(string libraryPath) => m_initialized = true;

        public void Resize(int srcWidth, int srcHeight, int srcStride, int srcBitCount, IntPtr src,
            int dstWidth, int dstHeight, int dstStride, int dstBitCount, IntPtr dst)
        {
            if (m_disposed)
                throw new ObjectDisposedException(nameof(BitmapResize));
            if (!m_initialized)
                throw new InvalidOperationException("BitmapResize is not initialized");
            int srcBytes = srcBitCount / 8, dstBytes = dstBitCount / 8;
            var srcRow = new byte[srcStride];
            var dstRow = new byte[dstStride];
            for (int y = 0; y < dstHeight; y++)
            {
                Marshal.Copy(src + (int)((long)y * srcHeight / dstHeight) * srcStride, srcRow, 0, srcStride);
                for (int x = 0; x < dstWidth; x++)
                {
                    int s = (int)((long)x * srcWidth / dstWidth) * srcBytes, d = x * dstBytes;
                    dstRow[d] = srcRow[s];
                    dstRow[d + 1] = srcRow[s + 1];
                    dstRow[d + 2] = srcRow[s + 2];
                    if (dstBytes == 4)
                        dstRow[d + 3] = 255;
                }
                Marshal.Copy(dstRow, 0, dst + y * dstStride, dstStride);
            }
        }

        public void Dispose() => m_disposed = true;
    }
}
