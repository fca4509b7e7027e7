namespace Lantedor.Media.Extensions.Omnicast
{
    using Lantedor.Configuration;

    /// <summary>
    /// Used to configure the OmnicastMediaExtension
    /// </summary>
    [ConfigurationClass(DefaultName = "OmnicastMediaExtensionConfiguration")]
    public class OmnicastMediaExtensionConfiguration
    {
        /// <summary>
        /// Accesses the default configuration.
        /// </summary>
        public static OmnicastMediaExtensionConfiguration Default { get; private set; }

        /// <summary>
        /// When creating live or playback video controls, there is a cleaning step that disposes unused controls after a while. This value defines how many minutes any unused control will be kept.
        /// </summary>
        [ConfigurationProperty(DefaultValue = 10)]
        public int DefaultMinutesToKeepGxVideo { get; set; }

        /// <summary>
        /// When creating proxies, there is a cleaning step that disposes unused proxies after a while. This value defines how many minutes any unused proxy will be kept.
        /// </summary>
        [ConfigurationProperty(DefaultValue = 15)]
        public int DefaultMinutesToKeepProxy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether live video controls are not reused.
        /// </summary>
        /// <value>
        /// <c>true</c> if do not reuse live controls; otherwise, <c>false</c>.
        /// </value>
        [ConfigurationProperty(DefaultValue = false)]
        public bool DoNotReuseLiveControls { get; set; }

        /// <summary>
        /// Default is loaded once from the "GeneralSettings" section when the type is first used;
        /// changes made later are not reread.
        /// </summary>
        static OmnicastMediaExtensionConfiguration()
        {
            Default = GlobalConfigurationManager.GetConfigurationSection<OmnicastMediaExtensionConfiguration>("GeneralSettings");
        }
    }
}
