/*
 * Keeps one process-wide registry of Omnicast video player engines keyed by the number of their
 * media context, so a caller holding a MediaContext can find the engine playing it. The lazily
 * created singleton and the map share the static s_lock, so creation, Add, Get and Remove never
 * interleave.
 */
namespace Lantedor.Media.Extensions.Omnicast
{
    using System.Collections.Generic;
    using Lantedor.Media.Extensions.Omnicast.Engine;
    using Lantedor.Media;

    internal class RunningOmnicastVideoPlayer
    {
        #region Static Members

        private static readonly object s_lock = new object();
        private static RunningOmnicastVideoPlayer s_instance;

        public static RunningOmnicastVideoPlayer Instance
        {
            get
            {
                lock (s_lock)
                {
                    // Created on first access only; the check runs inside the lock, so two threads
                    // racing here still get one instance.
                    if (s_instance == null)
                    {
                        s_instance = new RunningOmnicastVideoPlayer();
                    }
                }

                return s_instance;
            }
        }

        #endregion

        #region Members

        /// <summary>
        /// Holds one engine per context number; a later Add with the same number replaces the
        /// earlier engine.
        /// </summary>
        private readonly Dictionary<int, OmnicastVideoPlayerEngine> m_videoPlayersByMediaContext;

        #endregion

        #region Ctor

        private RunningOmnicastVideoPlayer()
        {
            m_videoPlayersByMediaContext = new Dictionary<int, OmnicastVideoPlayerEngine>();
        }

        #endregion

        #region Methods

        public void Add(OmnicastVideoPlayerEngine player)
        {
            lock (s_lock)
            {
                // Engines without a context are not registered, so Get can never return them.
                if (player.Context != null)
                {
                    if (m_videoPlayersByMediaContext.ContainsKey(player.Context.Number))
                    {
                        m_videoPlayersByMediaContext.Remove(player.Context.Number);
                    }

                    m_videoPlayersByMediaContext.Add(player.Context.Number, player);
                }
            }
        }
        

        public OmnicastVideoPlayerEngine Get(MediaContext mediaContext)
        {
            lock (s_lock)
            {
                // Returns null both for a null context and for a number with no registered engine.
                return (mediaContext != null && m_videoPlayersByMediaContext.ContainsKey(mediaContext.Number)) ? m_videoPlayersByMediaContext[mediaContext.Number] : null;
            }
        }

        public void Remove(OmnicastVideoPlayerEngine player)
        {
            lock (s_lock)
            {
                if (player.Context != null && m_videoPlayersByMediaContext.ContainsValue(player))
                {
                    m_videoPlayersByMediaContext.Remove(player.Context.Number);
                }
            }
        }

        #endregion
    }
}
