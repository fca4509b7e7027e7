namespace Lantedor.Archiver.Common.UnitXmlConfig
{
    /// <summary>
    /// Protocol version of a Pelco unit, stored as an int in "ProtocolVersion". The unit gives the
    /// numbers; none is named here.
    /// </summary>
    public enum EProtocolVersion
    {
    }
}
