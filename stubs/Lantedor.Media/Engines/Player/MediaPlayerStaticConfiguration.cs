// Stub (maker's library): the media player settings read once per process (defaults; a "MediaPlayer.config"
// beside the program overrides them).
using Lantedor.Configuration;

namespace Lantedor.Media.Engines.Player
{
    [ConfigurationClass(DefaultName = "MediaPlayerStaticConfiguration")]
    public class MediaPlayerStaticConfiguration
    {
        public static MediaPlayerStaticConfiguration Default { get; } = GlobalConfigurationManager.GetConfigurationSection<MediaPlayerStaticConfiguration>("MediaPlayer");

        /// <summary>Milliseconds after which an archiver left out of the sequence list for being invalid is used again; 0 never.</summary>
        [ConfigurationProperty(DefaultValue = 30000)]
        public int OmnicastInvalidSourceTimeout { get; set; }
    }
}
