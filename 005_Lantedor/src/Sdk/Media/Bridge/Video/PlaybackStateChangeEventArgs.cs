/*
 * Event arguments for a video playback state change, readable as a bridge PlaybackState. Unlike
 * the other event-args wrappers, public callers can construct it from a state value.
 */
using System;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge.Video
{
    public class PlaybackStateChangeEventArgs : EventArgs, IDisposable
    {
        private bool m_disposed;

        protected internal Lantedor.Sdk.Media.Video.PlaybackStateChangeEventArgs PlaybackStateChangeEventArgsInstance { get; protected set; }

        public PlaybackState State
        {
            get
            {
                try { return PlaybackStateChangeEventArgsInstance.State.ToBridge(); }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        internal PlaybackStateChangeEventArgs()
        {

        }

        internal PlaybackStateChangeEventArgs(Lantedor.Sdk.Media.Video.PlaybackStateChangeEventArgs instance)
        {
            PlaybackStateChangeEventArgsInstance = instance;
        }

        /// <summary>
        /// Converts the bridge state to its internal value, builds a new internal event-args object
        /// and wraps it, so State round-trips through ToInternal and then ToBridge.
        /// </summary>
        public PlaybackStateChangeEventArgs(PlaybackState state)
            : this(new Lantedor.Sdk.Media.Video.PlaybackStateChangeEventArgs(state.ToInternal()))
        {
            

        }

        ~PlaybackStateChangeEventArgs()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Second and later calls do nothing because m_disposed is already set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                PlaybackStateChangeEventArgsInstance = null;
                m_disposed = true;
            }
        }
    }
}
