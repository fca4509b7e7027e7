using System;
using System.Windows;
using Lantedor.Sdk;
using Lantedor.Sdk.Bridge;
using Lantedor.Sdk.Media.Video;
using Lantedor.Sdk.Media;

namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// Event triggered when a frame is decoded.
    /// </summary>
    public class FrameDecodedEventArgs : System.EventArgs, System.IDisposable
    {

        /// <summary>
        /// Set once, so later Dispose calls and the finalizer skip the cleanup.
        /// </summary>
        private bool m_disposed;

        #region SecurityCenter Objects

        /// <summary>
        /// Gets the instance of SecurityCenter FrameDecodedEventArgs object.
        /// </summary>
        protected internal Lantedor.Sdk.Media.FrameDecodedEventArgs FrameDecodedEventArgsInstance
        {
            // Null after the parameterless constructor and after Dispose. The null check in
            // DecodedFrameContent dereferences it outside the try, so it must be set before that
            // property is read.
            get; protected set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the time of the decoded frame.
        /// </summary>
        public DateTime FrameTime
        {
            get
            {
                try
                {
                    // The frame time is passed through unchanged, with no Kind adjustment.
                    return FrameDecodedEventArgsInstance.FrameTime;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets the content of the decoded frame.
        /// </summary>
        public DecodedFrameContent DecodedFrameContent
        {
            get
            {
                // A frame with no content yields null instead of calling ToBridge on a missing
                // object.
                if (FrameDecodedEventArgsInstance.DecodedFrameContent == null)
                {
                    return null;
                }
                else
                {
                    try
                    {
                        // The conversion runs on every read, so handlers that read the content
                        // several times pay for it each time.
                        return FrameDecodedEventArgsInstance.DecodedFrameContent.ToBridge();
                    }
                    catch (Lantedor.Sdk.SdkException e)
                    {
                        throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                    }
                }
            }
        }

        /// <summary>
        /// Gets whether the decoded frame is a key frame or not.
        /// </summary>
        public bool IsKeyFrame
        {
            get
            {
                try
                {
                    // Read straight from the SDK. This layer does not derive it from the frame
                    // content.
                    return FrameDecodedEventArgsInstance.IsKeyFrame;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameDecodedEventArgs" /> class.
        /// </summary>
        internal FrameDecodedEventArgs()
        {
        }

        /// <summary>
        /// Constructs the instance with specified  instance.
        /// </summary>
        /// <param name="instance">Instance of Lantedor.Sdk.Media.FrameDecodedEventArgs within the SecurityCenter object model.</param>
        internal FrameDecodedEventArgs(Lantedor.Sdk.Media.FrameDecodedEventArgs instance)
        {
            FrameDecodedEventArgsInstance = instance;
        }
        /// <summary>
        /// Destructor class.
        /// </summary>
        /// <remarks>
        /// The destructor is automatically called by .NET framework Garbage Collector
        /// <bold> This should not be called to dispose of an instance of the class. </bold>
        /// Call instead Dispose().
        /// </remarks>
        ~FrameDecodedEventArgs()
        {
            // Only clears a reference, so running it during finalization is harmless.
            Dispose(false);
        }

        #endregion

        #region Destructuring Methods

        /// <summary>
        /// Releases all resources used by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases all unmanaged resources used by this instance of Bridge class and optionally
        /// <param name="disposing">TRUE to relase all resources, unmanaged and managed or FALSE to release unmanaged resources</param>
        /// <remark> If disposing is false, only the resources unman</remark>
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                // Releases the SDK event args without disposing them. Any frame content obtained
                // earlier is not touched.
                FrameDecodedEventArgsInstance = null;

                m_disposed = true;
            }
        }

        #endregion

    }

}
