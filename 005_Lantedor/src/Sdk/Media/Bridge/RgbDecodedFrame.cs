using System;
using Lantedor.Sdk.Media;

namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// An RgbDecodedFrame
    /// </summary>
    public class RgbDecodedFrame : IDisposable
    {
        /// <summary>
        /// Gets or sets the RgbDecodedFrame instance.
        /// </summary>
        protected internal Lantedor.Sdk.Media.RgbDecodedFrame RgbDecodedFrameInstance { get; protected set; }

        /// <summary>
        /// Obtains the bitmap associated with this frame.
        /// A copy of the actual frame object is returned.
        /// </summary>
        public System.Drawing.Bitmap Bitmap
        {
            get
            {
                try
                {
                    // After Dispose, this still forwards to the wrapped frame, which Dispose has
                    // already disposed.
                    return this.RgbDecodedFrameInstance.Bitmap;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.RgbDecodedFrame instance from a
        /// Lantedor.Sdk.Media.RgbDecodedFrame instance.
        /// </summary>
        internal RgbDecodedFrame()
        {
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.RgbDecodedFrame instance from a
        /// Lantedor.Sdk.Media.RgbDecodedFrame instance.
        /// </summary>
        internal RgbDecodedFrame(Lantedor.Sdk.Media.RgbDecodedFrame instance)
        {
            // Unlike the other wrappers, this class keeps no disposed flag and never clears the
            // reference.
            this.RgbDecodedFrameInstance = instance;
        }

        /// <summary>
        /// Finalizes an instance of the RgbDecodedFrame class.
        /// </summary>
        ~RgbDecodedFrame()
        {
            // Dispose(bool) is empty, so finalization does nothing and never reaches the wrapped
            // frame.
            this.Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by this RgbDecodedFrame.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // This disposes the wrapped frame itself, unlike the other wrappers in this layer, and
            // does not suppress finalization. The wrapped frame is therefore released only through
            // an explicit Dispose call.
            this.RgbDecodedFrameInstance.Dispose();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        ///
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only
        /// unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
