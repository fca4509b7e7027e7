// Stand-in (server): logs on to a directory server. The directories are the DirectoryServer stand-ins that a
// test or example added; a log-on succeeds when the directory is known and the user and password match.
using System;
using System.Collections.Concurrent;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Synergis.Common
{
    public sealed class ConnectionManager
    {
        private readonly ConcurrentDictionary<string, DirectoryServer> m_directories = new ConcurrentDictionary<string, DirectoryServer>(StringComparer.OrdinalIgnoreCase);

        public static ConnectionManager Instance { get; } = new ConnectionManager();

        /// <summary>Makes a directory reachable under its name.</summary>
        public void AddDirectory(DirectoryServer directory) => m_directories[directory.Name] = directory;

        /// <summary>A proxy logged on to the directory, or null when the log-on fails.</summary>
        public IDatastoreProxy GetDirectoryProxy(string directory, string username, string password, int timeout)
        {
            return directory != null && m_directories.TryGetValue(directory, out DirectoryServer server) ? server.LogOn(username, password) : null;
        }
    }
}
