using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    /// <summary>
    /// PTZ data proxy over a directory proxy in the agent's own process: the directory mapping of
    /// <see cref="RemotePtzDataProxy"/>, for no role, so that the cameras no role masters are written directly.
    /// </summary>
    public class PtzDataProxy : RemotePtzDataProxy
    {
        public PtzDataProxy(IDatastoreProxy proxy, Action callbackDirectoryProxyUpdated)
            : base(proxy, Guid.Empty, callbackDirectoryProxyUpdated)
        {
        }
    }
}
