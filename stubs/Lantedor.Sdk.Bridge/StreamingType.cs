// Stub (maker's library): kind of stream a media player is set up for (same numbers in Lantedor.Sdk and Lantedor.Sdk.Bridge).
namespace Lantedor.Sdk.Bridge
{
    public enum StreamingType { Live = 0, Playback = 1 }
}
