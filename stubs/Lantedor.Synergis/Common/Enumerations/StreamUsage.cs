// Stand-in (server): what a camera stream is used for.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum StreamUsage
    {
        Live,
        Playback,
        Panoramic,
        Export
    }

    /// <summary>The kind of data a stream carries.</summary>
    public enum StreamingType
    {
        Video
    }

    /// <summary>Where a stream is read from.</summary>
    public enum StreamingMode
    {
        RecordingServer,
        EdgeRecording
    }
}
