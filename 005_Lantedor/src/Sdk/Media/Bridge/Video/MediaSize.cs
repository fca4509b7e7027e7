using System;

namespace Lantedor.Sdk.Media.Bridge.Video
{
    /// <summary>
    /// Represents media size
    /// </summary>
    public class MediaSize : IDisposable
    {
        private bool m_disposed;
        /// <summary>Gets the internal instance of the underlying object.</summary>
        protected internal Lantedor.Sdk.Media.Video.MediaSize MediaSizeInstance { get; protected set; }

        /// <summary>
        /// Leaves the inner instance null, so GetSize on such an object throws
        /// NullReferenceException.
        /// </summary>
        internal MediaSize()
        {
        }

        internal MediaSize(Lantedor.Sdk.Media.Video.MediaSize instance)
        {
            MediaSizeInstance = instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaSize"/> class.
        /// </summary>
        /// <param name="size">The size.</param>
        public MediaSize(System.Windows.Size size) :
            this(new Lantedor.Sdk.Media.Video.MediaSize(size))
        {
        }

        /// <summary>
        /// Gets the size.
        /// </summary>
        public System.Windows.Size GetSize()
        {
            try
            {
                var _i_ = MediaSizeInstance.GetSize();
                // Both branches give the inner size, so an empty size and any other size are
                // returned as they are.
                return Equals(_i_, default(System.Windows.Size)) ? default(System.Windows.Size) : _i_;
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        #region Dispose

        /// <remarks>Releases the managed objects if not already released.</remarks>
        ~MediaSize()
        {
            Dispose(false);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary/>
        protected virtual void Dispose(bool disposing)
        {
            if (m_disposed)
                return;
            // The inner size object is only released here, never disposed, on both the Dispose and
            // finalizer paths.
            MediaSizeInstance = null;
            m_disposed = true;
        }

        #endregion Dispose
    }
}
