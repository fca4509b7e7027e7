using System;

namespace Lantedor.Archiver.Common.VideoStreamXmlCaps
{
    /// <summary>
    /// Encoders active on a Sony unit (a bit mask, stored as a uint in "ActiveEncoders").
    /// </summary>
    [Flags]
    public enum SonyEncoders
    {
        MPEG4 = 1,
    }

    /// <summary>
    /// Protocol version running on a Sony unit (stored as an int in "ProtocolVersion").
    /// </summary>
    public enum SonyProtocolVersion
    {
        VersionUnknown = 0,
    }

    /// <summary>
    /// Image codec of a Sony unit's codec slot (stored as an int in "Codecs1".."Codecs3").
    /// </summary>
    public enum SonyCodecs
    {
        None = 0,
        H264 = 1,
        MJPEG = 2,
    }
}
