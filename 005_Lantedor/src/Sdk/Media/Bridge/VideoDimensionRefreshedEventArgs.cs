using System;
using System.Windows;

namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// Event args produced by the method <see cref="VideoStreamSession.VideoDimensionRefreshed"/>.
    /// </summary>
    public class VideoDimensionRefreshedEventArgs : EventArgs, IDisposable
    {
        /// <summary>
        /// Guards Dispose(bool) so the clearing step runs only once.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Gets or sets the VideoDimensionRefreshedEventArgs instance.
        /// </summary>
        protected internal Lantedor.Sdk.Media.VideoDimensionRefreshedEventArgs VideoDimensionRefreshedEventArgsInstance { get; protected set; }

        /// <summary>
        /// Gets the dimension of the video (width and height are doubles).
        /// </summary>
        ///
        /// <value>
        /// The dimension.
        /// </value>
        public Size Dimension
        {
            get
            {
                try
                {
                    // Size here is the WPF System.Windows.Size, with double Width and Height, not
                    // the integer System.Drawing.Size. It is a struct, so changing the returned
                    // value does not alter the event args.
                    return this.VideoDimensionRefreshedEventArgsInstance.Dimension;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the rendering dimension (in pixel, from the codec) of the video.
        /// </summary>
        ///
        /// <value>
        /// The rendering dimension.
        /// </value>
        public Size RenderingDimension
        {
            get
            {
                try
                {
                    // This is the codec's pixel size and may differ from Dimension. A 1920×1080
                    // frame comes back as Width 1920.0 and Height 1080.0, so cast explicitly where
                    // integer pixels are needed.
                    return this.VideoDimensionRefreshedEventArgsInstance.RenderingDimension;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.VideoDimensionRefreshedEventArgs instance from a
        /// Lantedor.Sdk.Media.VideoDimensionRefreshedEventArgs instance.
        /// </summary>
        internal VideoDimensionRefreshedEventArgs()
        {
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.VideoDimensionRefreshedEventArgs instance from a
        /// Lantedor.Sdk.Media.VideoDimensionRefreshedEventArgs instance.
        /// </summary>
        internal VideoDimensionRefreshedEventArgs(Lantedor.Sdk.Media.VideoDimensionRefreshedEventArgs instance)
        {
            // The parameterless constructor leaves this null, so both dimension properties throw
            // NullReferenceException until it is set.
            this.VideoDimensionRefreshedEventArgsInstance = instance;
        }

        /// <summary>
        /// Finalizes an instance of the VideoDimensionRefreshedEventArgs class.
        /// </summary>
        ~VideoDimensionRefreshedEventArgs()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by this VideoDimensionRefreshedEventArgs.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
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
            if (this.m_disposed == false)
            {
                // Drops the reference only; the wrapped event args are not disposed here.
                this.VideoDimensionRefreshedEventArgsInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
