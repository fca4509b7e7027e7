using System;
using Lantedor.Sdk.Bridge;
using Lantedor.Sdk.Media;

#pragma warning disable 1591

namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// This class defines the content of a decoded frame.
    /// DecodedFrameContent object define a rectangular region of pixels with:
    /// * method to convert pixels from YUV420 to RGB
    /// </summary>
    public sealed class DecodedFrameContent : IDisposable
    {
        /// <summary>
        /// Leaves DecodedFrameContentInstance null. Every member dereferences it, so it must be
        /// assigned before any property or method is used.
        /// </summary>
        internal DecodedFrameContent()
        {
        }

        internal DecodedFrameContent(Lantedor.Sdk.Media.DecodedFrameContent instance)
        {
            DecodedFrameContentInstance = instance;
        }

        /// <summary>
        /// Data contained in this frame.
        /// </summary>
        public byte[] Data
        {
            get
            {
                try
                {
                    return DecodedFrameContentInstance.Data;
                }
                catch (Lantedor.Sdk.SdkException sdkException)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Size of the data in bytes.
        /// </summary>
        public int DataSize
        {
            get
            {
                try
                {
                    return DecodedFrameContentInstance.DataSize;
                }
                catch (Lantedor.Sdk.SdkException sdkException)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Get the current format of stored frame.
        /// </summary>
        public DecodedFrameFormat Format
        {
            get
            {
                try
                {
                    // The toolkit format value is converted to the bridge DecodedFrameFormat
                    // before it is returned.
                    return DecodedFrameContentInstance.Format.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException sdkException)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Height of the content in pixels.
        /// </summary>
        public int Height
        {
            get
            {
                try
                {
                    return DecodedFrameContentInstance.Height;
                }
                catch (Lantedor.Sdk.SdkException sdkException)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Returns true when the class is disposed
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                try
                {
                    return m_disposed || DecodedFrameContentInstance.IsDisposed;
                }
                catch (Lantedor.Sdk.SdkException sdkException)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Number of bytes per line for an RGB32 content.
        /// </summary>
        public int Rgb32Stride
        {
            get
            {
                try
                {
                    // RGB32 uses 4 bytes per pixel, so a row needs at least Width * 4 bytes. A
                    // 640-pixel row needs 2560 bytes, and the stride can be larger when rows are
                    // padded.
                    return DecodedFrameContentInstance.Rgb32Stride;
                }
                catch (Lantedor.Sdk.SdkException sdkException)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Number of bytes per line for U and V planes.
        /// </summary>
        public int StrideUV
        {
            get
            {
                try
                {
                    // In YUV420 the U and V planes are half the width and half the height of Y, so
                    // a 640x480 frame has 320x240 chroma planes. Their rows still advance by
                    // StrideUV, not by the chroma width.
                    return DecodedFrameContentInstance.StrideUV;
                }
                catch (Lantedor.Sdk.SdkException sdkException)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Number of bytes per line for the Y plane.
        /// </summary>
        public int StrideY
        {
            get
            {
                try
                {
                    // Row r of the Y plane starts at Y + r * StrideY. With StrideY 640, row 10
                    // starts 6400 bytes in.
                    return DecodedFrameContentInstance.StrideY;
                }
                catch (Lantedor.Sdk.SdkException sdkException)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Pointer to the U plan for a Yuy frame.
        /// </summary>
        public IntPtr U
        {
            get
            {
                try
                {
                    // The raw pointer is forwarded unchanged. Walking the plane takes StrideUV per
                    // row over Height / 2 rows.
                    return DecodedFrameContentInstance.U;
                }
                catch (Lantedor.Sdk.SdkException sdkException)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Pointer to the V plan for a Yuv frame.
        /// </summary>
        public IntPtr V
        {
            get
            {
                try
                {
                    return DecodedFrameContentInstance.V;
                }
                catch (Lantedor.Sdk.SdkException sdkException)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Width of the content in pixels.
        /// </summary>
        public int Width
        {
            get
            {
                try
                {
                    return DecodedFrameContentInstance.Width;
                }
                catch (Lantedor.Sdk.SdkException sdkException)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
                }
            }
        }

        /// <summary>
        /// Pointer to the Y plan for a Yuv frame.
        /// </summary>
        public IntPtr Y
        {
            get
            {
                try
                {
                    return DecodedFrameContentInstance.Y;
                }
                catch (Lantedor.Sdk.SdkException sdkException)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
                }
            }
        }

        protected internal Lantedor.Sdk.Media.DecodedFrameContent DecodedFrameContentInstance { get; protected set; }

        /// <summary>
        /// Create a bitmap from the content of this class.
        /// </summary>
        /// <returns>RgbDecodedFrame.</returns>
        public RgbDecodedFrame GetBitmap()
        {
            try
            {
                // A null toolkit result is returned as null instead of being converted.
                var result = DecodedFrameContentInstance.GetBitmap();
                return result == null ? null : result.ToBridge();
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        /// <summary>
        /// Create the RgbDecodedFrame object representing the content of this image frame.
        /// </summary>
        /// <remarks>
        /// <para>
        /// **Note**: If the content of the image is not valid, the method returns null.
        /// </para>
        /// </remarks>
        /// <returns>RgbDecodedFrame. <see paramref="null"/> if the content of the image if not valid.</returns>
        public RgbDecodedFrame GetBitmapFromRgbRawData()
        {
            try
            {
                // Null from the toolkit, which the remarks tie to invalid image content, is
                // returned as null, so callers must check for it.
                var result = DecodedFrameContentInstance.GetBitmapFromRgbRawData();
                return result == null ? null : result.ToBridge();
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        /// <summary>
        /// Convert the Yuv image to Rgb and return the resulting image.
        /// </summary>
        /// <returns>RGB frame. <see paramref="null"/> if the frame have an invalid content.</returns>
        public RgbDecodedFrame GetRgbFrameFromYuvFrame()
        {
            try
            {
                // As with the other conversions, a null result (invalid content) passes through as
                // null.
                var result = DecodedFrameContentInstance.GetRgbFrameFromYuvFrame();
                return result == null ? null : result.ToBridge();
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }
        /// <summary>
        /// Free all the allocated resources.
        /// </summary>
        ~DecodedFrameContent()
        {
            Dispose(false);
        }

        #region IDisposable Members

        /// <summary>
        /// Free all the allocated resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released everything, so the finalizer does not need to
            // run.
            GC.SuppressFinalize(this);
        }

        private bool m_disposed;
        /// <summary>
        /// Free all the allocated resources.
        /// </summary>
        /// <param name="disposing">It's safe to call dispose if this is true</param>
        private void Dispose(bool disposing)
        {
            // This guard makes repeated Dispose calls a no-op.
            if (!m_disposed)
            {
                // The wrapped frame is disposed only on an explicit Dispose, because from the
                // finalizer it may already have been finalized.
                if (disposing)
                {
					// Dispose managed resources here.
                    DecodedFrameContentInstance.Dispose();
                }
                // Dispose native resources here.
                DecodedFrameContentInstance = null;
                m_disposed = true;
            }
        }

        #endregion

    }
}
