// Stub (maker's library): the stream addresses of a media player configuration, by media type and mode.
using System;
using System.Collections.Generic;
using Lantedor.Media.Enums;

namespace Lantedor.Media.Engines.Player
{
    public class StreamCollection
    {
        private readonly Dictionary<Tuple<MediaType, StreamingMode>, string> m_streams = new Dictionary<Tuple<MediaType, StreamingMode>, string>();

        public void Add(MediaType mediaType, StreamingMode mode, string address)
        {
            m_streams[Tuple.Create(mediaType, mode)] = address;
        }

        public string Get(MediaType mediaType, StreamingMode mode, bool isThrowErrorIfMissing)
        {
            string address;
            if (m_streams.TryGetValue(Tuple.Create(mediaType, mode), out address))
                return address;
            if (isThrowErrorIfMissing)
                throw new KeyNotFoundException(string.Format("No {0} stream for mode {1}.", mediaType, mode));
            return null;
        }
    }
}
