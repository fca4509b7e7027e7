/*
 * Event data wrapper that exposes the average key-frame interval of an inner event args object and
 * rethrows inner SdkExceptions as bridge SdkExceptions. Disposal releases the inner reference once
 * without disposing it.
 */
using System;

namespace Lantedor.Sdk.Media.Bridge.Video
{
    public class AverageKeyFramesIntervalRefreshedEventArgs : EventArgs, IDisposable
    {
        private bool m_disposed;

        protected internal Sdk.Media.Video.AverageKeyFramesIntervalRefreshedEventArgs AverageKeyFramesIntervalRefreshedEventArgsInstance
        {
            get;
            protected set;
        }

        /// <summary>
        /// Read-only, and each read goes to the inner args, so the value comes from that object
        /// rather than from a copy taken at construction.
        /// </summary>
        public TimeSpan AverageKeyFramesInterval
        {
            get
            {
                try
                {
                    return AverageKeyFramesIntervalRefreshedEventArgsInstance.AverageKeyFramesInterval;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Leaves the inner instance unset; the property reads from it, so it has to be assigned
        /// through the protected setter first.
        /// </summary>
        internal AverageKeyFramesIntervalRefreshedEventArgs()
        {
        }

        internal AverageKeyFramesIntervalRefreshedEventArgs(Sdk.Media.Video.AverageKeyFramesIntervalRefreshedEventArgs instance)
        {
            AverageKeyFramesIntervalRefreshedEventArgsInstance = instance;
        }

        ~ AverageKeyFramesIntervalRefreshedEventArgs()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes repeat calls return at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                AverageKeyFramesIntervalRefreshedEventArgsInstance = null;
                m_disposed = true;
            }
        }
    }
}
