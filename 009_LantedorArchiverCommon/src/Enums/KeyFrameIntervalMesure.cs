namespace Lantedor.Archiver.Common.Enums
{
    /// <summary>
    /// Unit of a key frame interval: stored as 0 (in seconds) or 1 (in frames) in the "KeyIntFr" element.
    /// </summary>
    public enum KeyFrameIntervalMesure
    {
        Seconds = 0,
        Images = 1,
    }
}
