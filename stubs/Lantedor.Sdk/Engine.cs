// Stand-in (host/server): the SDK engine of the maker, whose log-on talks to the directory server.
// There is no directory server here: BeginLogOn starts an asynchronous log-on that completes from the
// values it was given (a server and a user name are needed, the password may be empty), and the cameras
// the server would know are the ones the caller adds (AddCamera); media stand-ins find them with GetCamera.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Sdk
{
    public interface IEngine
    {
        bool IsLoggedOn { get; }

        IAsyncResult BeginLogOn(string server, string username, string password);

        bool EndLogOn(IAsyncResult asyncResult);

        CameraFeed GetCamera(Guid cameraGuid);

        IEnumerable<CameraFeed> Cameras { get; }
    }

    public class Engine : IEngine, IDisposable
    {
        readonly ConcurrentDictionary<Guid, CameraFeed> m_cameras = new ConcurrentDictionary<Guid, CameraFeed>();

        public bool IsLoggedOn { get; private set; }

        public Engine()
        {
        }

        /// <summary>An engine working over a directory proxy that the media host already holds.</summary>
        public Engine(IDatastoreProxy datastoreProxy)
        {
            DatastoreProxy = datastoreProxy;
        }

        public IDatastoreProxy DatastoreProxy { get; private set; }

        public void Dispose()
        {
            DatastoreProxy = null;
        }

        public IAsyncResult BeginLogOn(string server, string username, string password)
        {
            return Task.Run(() => IsLoggedOn = !string.IsNullOrEmpty(server) && !string.IsNullOrEmpty(username));
        }

        public bool EndLogOn(IAsyncResult asyncResult)
        {
            return ((Task<bool>)asyncResult).Result;
        }

        public IEnumerable<CameraFeed> Cameras { get { return m_cameras.Values; } }

        public void AddCamera(CameraFeed camera)
        {
            m_cameras[camera.Id] = camera;
        }

        /// <summary>The camera, when logged on and known; otherwise an SdkException.</summary>
        public CameraFeed GetCamera(Guid cameraGuid)
        {
            CameraFeed camera;
            if (!IsLoggedOn) throw new SdkException("The engine is not logged on.");
            if (!m_cameras.TryGetValue(cameraGuid, out camera)) throw new SdkException("Camera " + cameraGuid + " not found.");
            return camera;
        }
    }
}
