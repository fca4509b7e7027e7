// Stub (maker's library): the stream URIs of one media, by media type and streaming mode.
using System.Collections.Generic;
using System.Linq;
using Lantedor.Net.Streaming;

namespace Lantedor.Media
{
    public class MediaStreams
    {
        private readonly Dictionary<KeyValuePair<MediaType, StreamingMode>, string> m_streams = new Dictionary<KeyValuePair<MediaType, StreamingMode>, string>();

        public void Add(MediaType mediaType, StreamingMode mode, string uri)
        {
            m_streams[new KeyValuePair<MediaType, StreamingMode>(mediaType, mode)] = uri;
        }

        /// <summary>The stream of this type and mode; else, when alternatives are allowed, another stream of this type; else null
        /// (or an exception, when asked to throw for a missing stream).</summary>
        public string Get(MediaType mediaType, StreamingMode mode, bool checkAlternatives = false, bool isThrowErrorIfMissing = false)
        {
            string uri;
            if (!m_streams.TryGetValue(new KeyValuePair<MediaType, StreamingMode>(mediaType, mode), out uri) && checkAlternatives)
            {
                uri = m_streams.Where(s => s.Key.Key == mediaType).Select(s => s.Value).FirstOrDefault();
            }

            if (uri == null && isThrowErrorIfMissing)
            {
                throw new KeyNotFoundException(string.Format("No {0} stream for {1}.", mediaType, mode));
            }

            return uri;
        }
    }
}
