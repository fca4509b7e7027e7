// Stand-in (server): a directory server holding the users and entities a test or example gave it, and the
// proxies of the users logged on to it, which answer from those entities.
using System;
using System.Collections.Concurrent;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Synergis.Common
{
    public class DirectoryServer
    {
        private readonly ConcurrentDictionary<string, Tuple<string, Guid>> m_users = new ConcurrentDictionary<string, Tuple<string, Guid>>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<Guid, object> m_entities = new ConcurrentDictionary<Guid, object>();
        private readonly ConcurrentDictionary<int, Guid> m_logicalIds = new ConcurrentDictionary<int, Guid>();

        public DirectoryServer(string name) => Name = name;

        public string Name { get; }

        public Guid LocalNetwork { get; } = Guid.NewGuid();

        public Guid ApplicationGuid { get; } = Guid.NewGuid();

        /// <summary>Adds a user; returns the user's guid.</summary>
        public Guid AddUser(string username, string password)
        {
            var user = Tuple.Create(password ?? "", Guid.NewGuid());
            m_users[username] = user;
            return user.Item2;
        }

        /// <summary>Adds an entity under its guid and logical id.</summary>
        public void AddEntity(int logicalId, Guid entityGuid, object entity)
        {
            m_entities[entityGuid] = entity;
            m_logicalIds[logicalId] = entityGuid;
        }

        internal IDatastoreProxy LogOn(string username, string password)
        {
            return username != null && m_users.TryGetValue(username, out var user) && user.Item1 == (password ?? "") ? new Proxy(this, user.Item2) : null;
        }

        private sealed class Proxy : IDatastoreProxy, IEntityManager, IBOSystemConfiguration
        {
            private readonly DirectoryServer m_server;

            public Proxy(DirectoryServer server, Guid user)
            {
                m_server = server;
                CurrentUserGuid = user;
            }

            public event EventHandler<LoggedOnEventArgs> LoggedOn;

            public event EventHandler<LoggedOffEventArgs> LoggedOff;

            public IEntityManager EntityManager => this;

            public Guid CurrentUserGuid { get; }

            public Guid ApplicationGuid => m_server.ApplicationGuid;

            public IBOSystemConfiguration SystemConfiguration => this;

            public Guid LocalNetwork => m_server.LocalNetwork;

            public T GetEntity<T>(int logicalId, bool useCache = true) where T : class
            {
                return m_server.m_logicalIds.TryGetValue(logicalId, out Guid guid) ? GetEntity<T>(guid, useCache) : null;
            }

            public T GetEntity<T>(Guid entityGuid, bool useCache = true) where T : class
            {
                return m_server.m_entities.TryGetValue(entityGuid, out object entity) ? entity as T : null;
            }
        }
    }
}
