/*
 * Declares enums for window commands, MUX numbers 1 to 4, connection status, and license state. In
 * the license enum, none is -1, placing it below every real state.
 */
namespace LANSAVEX
{
    public enum LANSAVEX_Command
    {
        size = 0,
        move = 1,
        close = 2
    }

    public enum LANSAVEX_enum_MUX
    {
        MUX1 = 1,
        MUX2 = 2,
        MUX3 = 3,
        MUX4 = 4
    }

    public enum LANSAVEX_enum_Status
    {
        Status_Disconnected = 0,
        Status_Connected = 1,
        Status_InConnection = 2
    }

    enum LicenseState
    {
        none = -1,
        DEMOversionRunning = 0,
        DEMOversionExpired = 1,
        Licensed = 2
    }
}
