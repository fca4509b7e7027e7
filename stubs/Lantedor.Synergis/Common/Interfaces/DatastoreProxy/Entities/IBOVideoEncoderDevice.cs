// Stub (maker's library): a video encoder and the camera it serves.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOVideoEncoderDevice : IBOEntity
    {
        Guid CameraId { get; }
    }
}
