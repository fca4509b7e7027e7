// Stub (maker's library): one user of the federation chain the directory holds for a camera.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IFederationUserInfo
    {
        Guid UserId { get; }
        byte UserLevel { get; }
        string RemoteSystemId { get; }
        bool SkipPtzEvaluation { get; }
    }
}
