namespace Lantedor.Archiver.Common.UnitXmlConfig
{
    /// <summary>
    /// Self-return of a Panasonic unit after auto tracking, stored as an int in "AutoTrackingSelfReturn".
    /// The unit gives the numbers; none is named here.
    /// </summary>
    public enum EPanasonicSelfReturnType
    {
    }
}
