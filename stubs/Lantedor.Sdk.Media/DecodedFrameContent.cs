// Stub (maker's library): internal media SDK decoded frame: a YUV420 frame (Y, U, V planes in native memory)
// or an RGB32 frame (Data), with the conversion of YUV420 to RGB (BT.601) and to a Bitmap.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Lantedor.Sdk.Media
{
    public sealed class DecodedFrameContent : IDisposable
    {
        /// <summary>A YUV420 frame; the planes are copied (y: width x height, u and v: half width x half height).</summary>
        public DecodedFrameContent(int width, int height, byte[] y, byte[] u, byte[] v)
        {
            Width = width;
            Height = height;
            Format = DecodedFrameFormat.Yuv420;
            StrideY = width;
            StrideUV = (width + 1) / 2;
            Y = Copy(y, StrideY * height);
            U = Copy(u, StrideUV * ((height + 1) / 2));
            V = Copy(v, StrideUV * ((height + 1) / 2));
            DataSize = StrideY * height + 2 * StrideUV * ((height + 1) / 2);
        }

        /// <summary>An RGB32 frame (4 bytes a pixel: blue, green, red, unused).</summary>
        public DecodedFrameContent(int width, int height, byte[] rgb32)
        {
            if (rgb32.Length < width * height * 4) throw new ArgumentException("The RGB32 data is smaller than the frame.", "rgb32");
            Width = width;
            Height = height;
            Format = DecodedFrameFormat.Rgb32;
            Data = rgb32;
            DataSize = rgb32.Length;
        }

        public byte[] Data { get; private set; }
        public int DataSize { get; private set; }
        public DecodedFrameFormat Format { get; private set; }
        public int Height { get; private set; }
        public int Width { get; private set; }
        public bool IsDisposed { get; private set; }
        public int Rgb32Stride { get { return Width * 4; } }
        public int StrideUV { get; private set; }
        public int StrideY { get; private set; }
        public IntPtr U { get; private set; }
        public IntPtr V { get; private set; }
        public IntPtr Y { get; private set; }

        public RgbDecodedFrame GetBitmap()
        {
            return Format == DecodedFrameFormat.Rgb32 ? GetBitmapFromRgbRawData() : GetRgbFrameFromYuvFrame();
        }

        /// <summary>Null unless this is an RGB32 frame.</summary>
        public RgbDecodedFrame GetBitmapFromRgbRawData()
        {
            if (IsDisposed || Format != DecodedFrameFormat.Rgb32) return null;
            return new RgbDecodedFrame(ToBitmap(Data));
        }

        /// <summary>Null unless this is a YUV420 frame.</summary>
        public RgbDecodedFrame GetRgbFrameFromYuvFrame()
        {
            if (IsDisposed || Format != DecodedFrameFormat.Yuv420) return null;
            var y = Read(Y, StrideY * Height);
            var u = Read(U, StrideUV * ((Height + 1) / 2));
            var v = Read(V, StrideUV * ((Height + 1) / 2));
            var rgb = new byte[Rgb32Stride * Height];
            for (int row = 0; row < Height; row++)
            {
                for (int col = 0; col < Width; col++)
                {
                    double luma = y[row * StrideY + col];
                    double cb = u[(row / 2) * StrideUV + col / 2] - 128;
                    double cr = v[(row / 2) * StrideUV + col / 2] - 128;
                    int i = row * Rgb32Stride + col * 4;
                    rgb[i] = Clamp(luma + 1.772 * cb);
                    rgb[i + 1] = Clamp(luma - 0.344136 * cb - 0.714136 * cr);
                    rgb[i + 2] = Clamp(luma + 1.402 * cr);
                    rgb[i + 3] = 255;
                }
            }
            return new RgbDecodedFrame(ToBitmap(rgb));
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            foreach (var plane in new[] { Y, U, V })
            {
                if (plane != IntPtr.Zero) Marshal.FreeHGlobal(plane);
            }
            Y = U = V = IntPtr.Zero;
            Data = null;
            IsDisposed = true;
        }

        static byte Clamp(double value)
        {
            return (byte)Math.Max(0, Math.Min(255, Math.Round(value)));
        }

        static IntPtr Copy(byte[] plane, int size)
        {
            if (plane.Length < size) throw new ArgumentException("A plane is smaller than the frame.");
            var pointer = Marshal.AllocHGlobal(size);
            Marshal.Copy(plane, 0, pointer, size);
            return pointer;
        }

        static byte[] Read(IntPtr plane, int size)
        {
            var bytes = new byte[size];
            Marshal.Copy(plane, bytes, 0, size);
            return bytes;
        }

        Bitmap ToBitmap(byte[] rgb32)
        {
            var bitmap = new Bitmap(Width, Height, PixelFormat.Format32bppRgb);
            var data = bitmap.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
            for (int row = 0; row < Height; row++)
            {
                Marshal.Copy(rgb32, row * Rgb32Stride, data.Scan0 + row * data.Stride, Rgb32Stride);
            }
            bitmap.UnlockBits(data);
            return bitmap;
        }
    }
}
