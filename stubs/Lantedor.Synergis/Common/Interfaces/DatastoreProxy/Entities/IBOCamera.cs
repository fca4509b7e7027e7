// Stand-in (server): a camera entity of the directory.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOCamera
    {
        Guid EntityGuid { get; }

        /// <summary>The streams of the camera for the given use, as seen from the given network.</summary>
        StreamCollection GetStreams(Guid network, StreamUsage usage);
    }
}
