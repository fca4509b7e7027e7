using System;

namespace Lantedor.Sdk.Media.Bridge.Video
{
    /// <summary>
    /// Contains the arguments for the event, when a new motion map is found.
    /// </summary>
    public class MotionMapEventArgs : EventArgs, IDisposable
    {
        private bool m_disposed;
        /// <summary>Gets the internal instance of the underlying object.</summary>
        protected internal Lantedor.Sdk.Media.Video.MotionMapEventArgs MotionMapEventArgsInstance { get; protected set; }
        /// <summary>
        /// Gets the motion map associated to the event.
        /// </summary>
        public Lantedor.Sdk.Media.Bridge.Video.MotionMap MotionMap
        {
            get
            {
                // The cast to object forces a reference comparison, bypassing any equality
                // operator defined on the inner map type. A missing map yields null instead of a
                // converted wrapper. This check runs outside the try block, so a null inner
                // instance surfaces as NullReferenceException.
                if ((object)MotionMapEventArgsInstance.MotionMap == null)return null;
                try
                {
                    return MotionMapEventArgsInstance.MotionMap.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets the time (of timezone) when the motion occured.
        /// </summary>
        public DateTime MotionTime
        {
            get
            {
                try
                {
                    return MotionMapEventArgsInstance.MotionTime;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Leaves the inner instance null, so both properties throw NullReferenceException on such
        /// an object.
        /// </summary>
        internal MotionMapEventArgs()
        {
        }

        internal MotionMapEventArgs(Lantedor.Sdk.Media.Video.MotionMapEventArgs instance)
        {
            MotionMapEventArgsInstance = instance;
        }
        #region Dispose

        /// <remarks>Releases the managed objects if not already released.</remarks>
        ~MotionMapEventArgs()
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

            // Only the reference is cleared; neither the inner event arguments nor their motion
            // map are disposed.
            MotionMapEventArgsInstance = null;
            m_disposed = true;
        }

        #endregion Dispose
    }
}
