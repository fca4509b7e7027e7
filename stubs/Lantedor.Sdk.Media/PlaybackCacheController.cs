// Stub (maker's library): the internal media SDK's playback cache controller: the cache of a camera is the folder
// named by the camera under the cache root (the players' CacheRootLocation unless one is set here); clearing deletes it.
using System;
using System.IO;

namespace Lantedor.Sdk.Media
{
    public class PlaybackCacheController
    {
        string m_cacheRootLocation;

        public PlaybackCacheController(IEngine engine)
        {
            if (engine == null) throw new SdkException("No engine for the playback cache controller.");
        }

        public string CacheRootLocation
        {
            set { m_cacheRootLocation = value; }
        }

        public void ClearPlaybackCache(Guid cameraGuid)
        {
            var folder = Path.Combine(m_cacheRootLocation ?? MediaPlayer.CacheRootLocation, cameraGuid.ToString());
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        public void ClearPlaybackCache(Guid cameraGuid, Guid clientSubnet)
        {
            ClearPlaybackCache(cameraGuid);
        }
    }
}
