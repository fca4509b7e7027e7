/*
 * Holds the filter's settings, each read through a named configuration property with a default.
 * The defaults are 320x240, 15 fps and stream usage 0, with deinterlacing off, and they seed the
 * matching values in FilterParameters before the URL query can override them.
 */
namespace Lantedor.Sdk.DirectShowFilter
{
    using Lantedor.Configuration;

    [ConfigurationClass(DefaultName="DirectShowFilterConfig")]
    public class DirectShowFilterConfig
    {
        public DirectShowFilterConfig()
        {
        }

        /// <summary>
        /// The default 0x2710 is 10000 in decimal.
        /// </summary>
        [ConfigurationProperty(Name="DirectoryLoginTimeout", DefaultValue=0x2710)]
        public int DirectoryLoginTimeout { get; set; }

        /// <summary>
        /// Stored under the shorter name "OOP", so a configuration source must use that key rather
        /// than the property name.
        /// </summary>
        [ConfigurationProperty(Name="OOP", DefaultValue="false")]
        public bool OutOfProcess { get; set; }

        [ConfigurationProperty(Name="EnableInvert", DefaultValue="true")]
        public bool EnableInvert { get; set; }

        [ConfigurationProperty(Name="Cx", DefaultValue=320)]
        public int Cx { get; set; }

        [ConfigurationProperty(Name="Cy", DefaultValue=240)]
        public int Cy { get; set; }

        /// <summary>
        /// Boolean defaults are written as the strings "true" and "false", while integer defaults
        /// are numeric literals.
        /// </summary>
        [ConfigurationProperty(Name="DeInterlacing", DefaultValue="false")]
        public bool DeInterlacing { get; set; }

        [ConfigurationProperty(Name="Fps", DefaultValue=15)]
        public int Fps { get; set; }

        [ConfigurationProperty(Name="StreamUsage", DefaultValue=0)]
        public int StreamUsage { get; set; }

        [ConfigurationProperty(Name="OverwriteFileResolution", DefaultValue="false")]
        public bool OverwriteFileResolution { get; set; }

        [ConfigurationProperty(Name="OverwriteFileFps", DefaultValue="false")]
        public bool OverwriteFileFps { get; set; }
    }
}
