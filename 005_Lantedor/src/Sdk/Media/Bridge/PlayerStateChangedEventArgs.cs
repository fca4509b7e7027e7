/*
 * Event arguments carrying a player state change: each read of State takes the value from the
 * wrapped internal event-args object and converts it to the bridge PlayerState.
 */
using System;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge
{
    public class PlayerStateChangedEventArgs : EventArgs, IDisposable
    {
        private bool m_disposed;

        protected internal Lantedor.Sdk.Media.PlayerStateChangedEventArgs PlayerStateChangedEventArgsInstance { get; protected set; }

        public PlayerState State
        {
            get
            {
                // Conversion runs inside the try, so an SdkException raised while reading or
                // converting the state reaches callers as the bridge SdkException.
                try { return PlayerStateChangedEventArgsInstance.State.ToBridge(); }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        internal PlayerStateChangedEventArgs()
        {

        }

        internal PlayerStateChangedEventArgs(Lantedor.Sdk.Media.PlayerStateChangedEventArgs instance)
        {
            PlayerStateChangedEventArgsInstance = instance;
        }

        ~PlayerStateChangedEventArgs()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// m_disposed makes every Dispose call after the first do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                PlayerStateChangedEventArgsInstance = null;
                m_disposed = true;
            }
        }
    }
}
