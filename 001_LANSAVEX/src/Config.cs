/*
 * Compile-time defaults for the connection parameters. As const fields, their values are copied
 * into each caller at build time, so changing one means rebuilding whatever reads it.
 */
namespace LANSAVEX
{
    /// <summary>
    /// Defaults of the connection parameters that DataConnection.CreateInstance takes.
    /// </summary>
    static class Config
    {
        public const string _CONNECTION_PARAMETERS_USER_DEFAULT = "admin";
        public const string _CONNECTION_PARAMETERS_PASSWORD_DEFAULT = "";
        /// <summary>
        /// Loopback address: by default the connection targets this machine.
        /// </summary>
        public const string _CONNECTION_PARAMETERS_IP_DEFAULT = "127.0.0.1";
        public const string _CONNECTION_PARAMETERS_COMMANDLINE_DEFAULT = "";
        public const bool _CONNECTION_PARAMETERS_SHOWBUTTONEXIT_DEFAULT = true;
        public const bool _CONNECTION_PARAMETERS_ISALARMED_DEFAULT = false;
        public const int _CONNECTION_PARAMETERS_MUXALARMED_DEFAULT = 1;
        public const int _CONNECTION_PARAMETERS_IDCAMERAALARMED_DEFAULT = 0;
    }
}
