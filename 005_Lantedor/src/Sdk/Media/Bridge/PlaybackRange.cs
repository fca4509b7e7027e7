/*
 * Read-only bridge view of an internal playback range. It exposes the start and end times as
 * DateTime values and an optional SeenWithin range converted to the bridge DateTimeRange. No value
 * is stored here: each getter reads the wrapped instance when called, so results reflect the
 * internal object at that moment. Internal SdkException errors surface as the bridge SdkException.
 */
using System;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge
{
    public class PlaybackRange : IDisposable
    {
        private bool m_disposed;

        protected internal Lantedor.Sdk.Media.PlaybackRange PlaybackRangeInstance { get; protected set; }

        public DateTime EndTime
        {
            get
            {
                try { return PlaybackRangeInstance.EndTime; }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// A null SeenWithin is returned as null without conversion; only a non-null value goes
        /// through ToBridge.
        /// </summary>
        public DateTimeRange SeenWithin
        {
            get
            {
                //On method/property return always test for null
                if (PlaybackRangeInstance.SeenWithin == null)
                    return null;
                try
                {
                    return PlaybackRangeInstance.SeenWithin.ToBridge();
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        public DateTime StartTime
        {
            get
            {
                try { return PlaybackRangeInstance.StartTime; }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        internal PlaybackRange()
        {

        }

        internal PlaybackRange(Lantedor.Sdk.Media.PlaybackRange instance)
        {
            PlaybackRangeInstance = instance;
        }

        ~PlaybackRange()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                // Only the reference is dropped and the internal range is not disposed here; later
                // property reads throw NullReferenceException.
                PlaybackRangeInstance = null;
                m_disposed = true;
            }
        }
    }
}
