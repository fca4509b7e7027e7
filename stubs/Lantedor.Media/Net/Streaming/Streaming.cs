// Stub (maker's library): the kinds of media stream and how they are streamed; Sdp and Proxy are named in using lines only.
namespace Lantedor.Net.Streaming
{
    public enum MediaType
    {
        VIDEO,
        AUDIO,
        Video = VIDEO,
        Audio = AUDIO,
    }

    public enum StreamingMode
    {
        LIVE,
        PLAYBACK,
        Archive = PLAYBACK,
    }
}

namespace Lantedor.Net.Streaming.Sdp { internal static class NamespacePlaceholder { } }

namespace Lantedor.Net.Streaming.Proxy { internal static class NamespacePlaceholder { } }
