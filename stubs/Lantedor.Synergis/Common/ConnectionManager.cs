// Stand-in (server): logs on to a directory server. The directories are the StandInDirectory objects a test or
// example added; a log-on succeeds when the directory is known and holds a user of that name and password.
using System;
using System.Collections.Concurrent;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.DirectoryStandIn;

namespace Lantedor.Synergis.Common
{
    public sealed class ConnectionManager
    {
        private readonly ConcurrentDictionary<string, StandInDirectory> m_directories = new ConcurrentDictionary<string, StandInDirectory>(StringComparer.OrdinalIgnoreCase);

        public static ConnectionManager Instance { get; } = new ConnectionManager();

        /// <summary>Makes a directory reachable under its name.</summary>
        public void AddDirectory(StandInDirectory directory) => m_directories[directory.Name] = directory;

        /// <summary>The directory's proxy, logged on as the user, or null when the log-on fails.</summary>
        public IDatastoreProxy GetDirectoryProxy(string directory, string username, string password, int timeout)
        {
            if (directory == null || !m_directories.TryGetValue(directory, out StandInDirectory server))
            {
                return null;
            }
            var user = server.GetEntityList(EntityType.User).Select(g => server.GetEntity<StandInUser>(g))
                .FirstOrDefault(u => u != null && string.Equals(u.Name, username, StringComparison.OrdinalIgnoreCase) && u.Password == (password ?? ""));
            if (user == null)
            {
                return null;
            }
            server.CurrentUserGuid = user.EntityGuid;
            return server;
        }
    }
}
