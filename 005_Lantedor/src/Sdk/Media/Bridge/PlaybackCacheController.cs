/*
 * Gives public callers control of an internal playback cache: they can set its root location and
 * clear cached playback for a camera, optionally narrowed by a second Guid. Each call forwards to
 * the wrapped internal controller and rethrows any internal SdkException as the bridge
 * SdkException, so callers only need to catch the bridge type.
 */
using System;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge
{
    public class PlaybackCacheController : IDisposable
    {
        private bool m_disposed;

        protected internal Lantedor.Sdk.Media.PlaybackCacheController PlaybackCacheControllerInstance { get; protected set; }

        /// <summary>
        /// Write-only: there is no getter, so the location cannot be read back through this
        /// wrapper.
        /// </summary>
        public string CacheRootLocation
        {
            set
            {
                try { PlaybackCacheControllerInstance.CacheRootLocation = value; }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        internal PlaybackCacheController()
        {

        }

        internal PlaybackCacheController(Lantedor.Sdk.Media.PlaybackCacheController instance)
        {
            PlaybackCacheControllerInstance = instance;
        }

        /// <summary>
        /// Public entry point: converts the bridge engine to its internal form, creates a new
        /// internal controller from it and chains to the internal constructor, which stores it.
        /// </summary>
        public PlaybackCacheController(Sdk.Bridge.IEngine engine)
            : this(new Lantedor.Sdk.Media.PlaybackCacheController(engine.ToInternal()))
        {
            

        }

        public void ClearPlaybackCache(Guid cameraGuid)
        {
            try { PlaybackCacheControllerInstance.ClearPlaybackCache(cameraGuid); }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Works like the single-argument overload but also passes clientSubnet to the internal
        /// controller.
        /// </summary>
        public void ClearPlaybackCache(Guid cameraGuid, Guid clientSubnet)
        {
            try { PlaybackCacheControllerInstance.ClearPlaybackCache(cameraGuid, clientSubnet); }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }

        ~PlaybackCacheController()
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
                PlaybackCacheControllerInstance = null;
                m_disposed = true;
            }
        }
    }
}
