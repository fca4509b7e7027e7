namespace Lantedor.Archiver.Common.Enums
{
    /// <summary>
    /// Input filter of a Verint encoder, stored by name in the "InFlt" element.
    /// </summary>
    public enum InputFilterMode
    {
        Medium,
    }
}
