namespace Lantedor.Archiver.Common.Enums
{
    /// <summary>
    /// Bit rate mode of an encoder: Constant is stored as 1 and Variable as 0 in the "BrtCtrl" element.
    /// </summary>
    public enum BitRateMode
    {
        Constant,
        Variable,
    }
}
