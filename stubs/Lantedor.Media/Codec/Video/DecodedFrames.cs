// Stub (maker's library): a decoded RGB32 or planar YUV frame; the pixels are copied out of the decoder's
// buffer, which the decoder reuses once its callback returns.
using System;
using System.Runtime.InteropServices;

namespace Lantedor.Codec.Video
{
    public class RgbFrame : IDisposable
    {
        public unsafe RgbFrame(byte* data, int size, int width, int height, int stride)
        {
            Data = new byte[size];
            Marshal.Copy(new IntPtr(data), Data, 0, size);
            Width = width;
            Height = height;
            Stride = stride;
        }

        public byte[] Data { get; private set; }
        public int Height { get; private set; }
        public int Stride { get; private set; }
        public int Width { get; private set; }

        public void Dispose()
        {
            Data = null;
        }
    }

    public class YuvFrame : IDisposable
    {
        public unsafe YuvFrame(byte* y, int strideY, byte* u, byte* v, int strideUv, int width, int height, bool isYuv422)
        {
            int chromaHeight = isYuv422 ? height : height / 2;
            Y = Copy(y, strideY * height);
            U = Copy(u, strideUv * chromaHeight);
            V = Copy(v, strideUv * chromaHeight);
            StrideY = strideY;
            StrideUv = strideUv;
            Width = width;
            Height = height;
            IsYuv422 = isYuv422;
        }

        public int Height { get; private set; }
        public bool IsYuv422 { get; private set; }
        public int StrideUv { get; private set; }
        public int StrideY { get; private set; }
        public byte[] U { get; private set; }
        public byte[] V { get; private set; }
        public int Width { get; private set; }
        public byte[] Y { get; private set; }

        public void Dispose()
        {
            Y = U = V = null;
        }

        private static unsafe byte[] Copy(byte* source, int size)
        {
            var copy = new byte[size];
            Marshal.Copy(new IntPtr(source), copy, 0, size);
            return copy;
        }
    }
}
