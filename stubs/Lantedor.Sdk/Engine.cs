// Stand-in (host/server): the SDK engine of the maker, whose log-on talks to the directory server.
// There is no directory server here: BeginLogOn starts an asynchronous log-on that completes from the
// values it was given (a server and a user name are needed, the password may be empty).
using System;
using System.Threading.Tasks;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Sdk
{
    public interface IEngine
    {
        IAsyncResult BeginLogOn(string server, string username, string password);
    }

    public class Engine : IEngine, IDisposable
    {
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
            return Task.Run(() => !string.IsNullOrEmpty(server) && !string.IsNullOrEmpty(username));
        }
    }
}
