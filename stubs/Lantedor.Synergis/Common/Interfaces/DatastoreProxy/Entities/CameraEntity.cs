// Stand-in (server): a camera as a test or example puts it in a DirectoryServer; its stand-in video has the
// given frame size and rate.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class CameraEntity : IBOCamera
    {
        public CameraEntity(Guid entityGuid, int width, int height, int frameRate)
        {
            EntityGuid = entityGuid;
            Width = width;
            Height = height;
            FrameRate = frameRate;
        }

        public Guid EntityGuid { get; }

        public int Width { get; }

        public int Height { get; }

        public int FrameRate { get; }

        public StreamCollection GetStreams(Guid network, StreamUsage usage)
        {
            var streams = new StreamCollection();
            streams.Add(EntityGuid, StreamingType.Video, StreamingMode.RecordingServer, usage);
            return streams;
        }
    }
}
