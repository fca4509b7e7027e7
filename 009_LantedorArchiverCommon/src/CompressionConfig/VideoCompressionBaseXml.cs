namespace Lantedor.Archiver.Common.CompressionConfig
{
    /// <summary>
    /// Base of the compression configs: the image size for NTSC and for PAL, cropping, and the
    /// Omnicast number of the compression.
    /// </summary>
    public abstract class VideoCompressionBaseXml
    {
        public int ResolutionX { get; set; }

        public int ResolutionY { get; set; }

        public int ResolutionXPal { get; set; }

        public int ResolutionYPal { get; set; }

        public bool IsImageCropped { get; set; }

        public int OmnicastValue { get; set; }
    }
}
