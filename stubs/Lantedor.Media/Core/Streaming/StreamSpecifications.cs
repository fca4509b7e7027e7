// Stand-in (media engine): the streams a live player connects to, and how.
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Media.Core.Streaming
{
    public class StreamSpecifications
    {
        public StreamSpecifications(StreamCollection streams, StreamUsage usage, NetworkTransport transport, object multicastOptions, bool isRedirected)
        {
            Streams = streams;
            Usage = usage;
            Transport = transport;
        }

        public StreamCollection Streams { get; }

        public StreamUsage Usage { get; }

        public NetworkTransport Transport { get; }
    }

    /// <summary>The network transport of a stream.</summary>
    public enum NetworkTransport
    {
        Default
    }
}
