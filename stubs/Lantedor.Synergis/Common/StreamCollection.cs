// Stand-in (server): the streams of a camera that a player may connect to.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common
{
    public class StreamCollection : List<StreamCollection.Stream>
    {
        public sealed class Stream
        {
            public Guid Camera;
            public StreamingType Type;
            public StreamingMode Mode;
            public StreamUsage Usage;
        }

        /// <summary>Adds a stream, replacing the one of the same camera, type, mode and usage.</summary>
        public void Add(Guid camera, StreamingType type, StreamingMode mode, StreamUsage usage)
        {
            RemoveAll(s => s.Camera == camera && s.Type == type && s.Mode == mode && s.Usage == usage);
            Add(new Stream { Camera = camera, Type = type, Mode = mode, Usage = usage });
        }
    }
}
