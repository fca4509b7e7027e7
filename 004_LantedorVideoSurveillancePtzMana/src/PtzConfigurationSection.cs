using System;
using System.Reflection;
using Lantedor.Configuration;
using Lantedor.Diagnostics;

namespace Lantedor.VideoSurveillance.PtzManagement
{
   /// <summary>
    /// Global PTZ Configuration Section
    /// </summary>
    [ConfigurationClass(DefaultName = "ptzConfiguration"), Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class PtzConfigurationSection
    {
        #region Factory Methods

        ///<summary>
        ///The default Configuration Section instance.<see cref="PtzConfigurationSection"/>
        ///</summary>
        public static PtzConfigurationSection Default { get; private set; }

        /// <summary>
        /// Implicit lock timeout for PTZ.
        /// Remote presets will have this timeout for implicit locks
        /// (meaning the lock that occurs when starting a visual preset).
        /// </summary>
        [ConfigurationProperty(DefaultValue = 0)]
        public int ImplicitLockTimeoutSeconds { get; set; }

        #endregion Factory Methods

        #region Public Methods

        /// <summary>
        /// Gets the availability timeout
        /// </summary>
        /// <returns>The availability timeout value</returns>
        public TimeSpan AvailabilityTimeout => TimeSpan.FromSeconds(AvailabilityTimeoutInSeconds);

        /// <summary>
        /// Gets the availability timeout
        /// </summary>
        /// <returns>The availability timeout value</returns>
        [ConfigurationProperty(DefaultValue = 30, IsRequired = true)]
        public int AvailabilityTimeoutInSeconds { get; set; }

        #endregion Public Methods

        #region Construction

        /// <summary>
        /// Loaded once, on first use of the type, from the "GeneralSettings" section. Later changes
        /// to the configuration are not seen by Default.
        /// </summary>
        static PtzConfigurationSection()
        {
            Default = GlobalConfigurationManager.GetConfigurationSection<PtzConfigurationSection>("GeneralSettings");
        } 
        #endregion
    }
}
