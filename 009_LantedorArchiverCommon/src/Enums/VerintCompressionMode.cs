namespace Lantedor.Archiver.Common.Enums
{
    /// <summary>
    /// Version of the encoding algorithm of a Verint encoder, stored by name in the "CompMd" element.
    /// </summary>
    public enum VerintCompressionMode
    {
        Sm4,
    }
}
