// Stand-in (server): the directory server behind IDatastoreProxy. It holds the entities it is given, answers
// privilege checks from the grants it is given (an administrator has every privilege), tells its listeners when an
// entity changes or is removed, runs update work in order, and records the routables and actions sent to it.
// ConnectionManager logs a user on to it by the user's name and password.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Platform.DataStore.EntityQuery;
using Lantedor.Synergis.Routables;

namespace Lantedor.Synergis.DirectoryStandIn
{
    public class StandInDirectory : IDatastoreProxy, IEntityManager, IEventManager, ISecurityManager
    {
        private readonly Dictionary<Guid, IBOEntity> m_entities = new Dictionary<Guid, IBOEntity>();
        private readonly HashSet<(Guid Privilege, Guid User, Guid Entity)> m_grants = new HashSet<(Guid, Guid, Guid)>();
        private readonly object m_updateQueue = new object();

        public event EventHandler<LoggedOnEventArgs> LoggedOn;
        public event EventHandler<LoggedOffEventArgs> LoggedOff;
        public event EventHandler<EntityRemovedEventArgs> EntityRemoved;
        public event EventHandler<EntityInvalidatedEventArgs> EntityInvalidated;

        public bool IsLoggedOn { get; private set; } = true;
        /// <summary>The name ConnectionManager finds the directory by.</summary>
        public string Name { get; set; }
        public Guid CurrentUserGuid { get; set; }
        public Guid ApplicationGuid { get; set; } = Guid.NewGuid();
        public IEntityManager EntityManager => this;
        public IEventManager EventManager => this;
        public ISecurityManager SecurityManager => this;
        public StandInSystemConfiguration Configuration { get; } = new StandInSystemConfiguration();
        IBOSystemConfiguration IEntityManager.SystemConfiguration => Configuration;

        /// <summary>Routables (events) and actions sent, in order.</summary>
        public List<Routable> Sent { get; } = new List<Routable>();

        /// <summary>Times the directory was asked to save its updated entities.</summary>
        public int SavedUpdates { get; private set; }

        public T Add<T>(T entity) where T : StandInEntity
        {
            entity.Directory = this;
            lock (m_entities)
            {
                m_entities[entity.EntityGuid] = entity;
            }
            return entity;
        }

        /// <summary>Grants a privilege to a user on an entity (Guid.Empty: on every entity).</summary>
        public void Grant(Privilege privilege, Guid userId, Guid entityId)
        {
            lock (m_grants)
            {
                m_grants.Add(((Guid)privilege, userId, entityId));
            }
        }

        /// <summary>Tells the listeners that these parts of the entity changed.</summary>
        public void Change(Guid entityGuid, ValidFlags validFlags, bool isLocalUpdate = false)
        {
            var update = new EventUpdateData(entityGuid, TypeOf(GetEntity<IBOEntity>(entityGuid)), validFlags);
            EntityInvalidated?.Invoke(this, new EntityInvalidatedEventArgs(new List<EventUpdateData> { update }, isLocalUpdate));
        }

        public void Remove(Guid entityGuid)
        {
            IBOEntity entity;
            lock (m_entities)
            {
                if (!m_entities.TryGetValue(entityGuid, out entity))
                {
                    return;
                }
                m_entities.Remove(entityGuid);
            }
            EntityRemoved?.Invoke(this, new EntityRemovedEventArgs(new List<EventInsertData> { new EventInsertData(entityGuid, TypeOf(entity)) }));
        }

        public void LogOff()
        {
            IsLoggedOn = false;
            LoggedOff?.Invoke(this, new LoggedOffEventArgs());
        }

        public void LogOn()
        {
            IsLoggedOn = true;
            LoggedOn?.Invoke(this, new LoggedOnEventArgs());
        }

        public T GetEntity<T>(Guid entityGuid) where T : class
        {
            lock (m_entities)
            {
                return m_entities.TryGetValue(entityGuid, out IBOEntity entity) ? entity as T : null;
            }
        }

        public T GetEntity<T>(Guid entityGuid, bool useCache) where T : class
        {
            return GetEntity<T>(entityGuid);
        }

        public T GetEntity<T>(int logicalId, bool useCache) where T : class
        {
            lock (m_entities)
            {
                return m_entities.Values.OfType<StandInEntity>().FirstOrDefault(e => e.LogicalId == logicalId) as T;
            }
        }

        public T GetEntity<T>(Guid entityGuid, EntityType entityType, ValidFlags validFlags) where T : class
        {
            T entity = GetEntity<T>(entityGuid);
            return entity != null && TypeOf((IBOEntity)entity) == entityType ? entity : null;
        }

        public List<Guid> GetEntityList(EntityType entityType)
        {
            lock (m_entities)
            {
                return m_entities.Values.Where(e => TypeOf(e) == entityType).Select(e => e.EntityGuid).ToList();
            }
        }

        /// <summary>Every entity is already in memory: nothing to load.</summary>
        public void ExecuteEntityQuery(EntityGuidQuery query)
        {
        }

        /// <summary>Update work runs one item at a time, in the order given, on the caller's thread.</summary>
        public void QueueUpdateWorkItem(Action work)
        {
            lock (m_updateQueue)
            {
                work();
            }
        }

        public void QueueAndWaitUpdateWorkItem(Action work)
        {
            QueueUpdateWorkItem(work);
        }

        public void SafeUpdateDS()
        {
            SavedUpdates++;
        }

        public void SendRoutable(Routable routable)
        {
            lock (Sent)
            {
                Sent.Add(routable);
            }
        }

        public void SendAction(RoutableAction action)
        {
            SendRoutable(action);
        }

        public DescriptionHelper BuildDescriptionHelper(List<Parameter> parameters, int template)
        {
            return new DescriptionHelper(parameters, template);
        }

        public bool IsPrivilegeGranted(Privilege privilege, Guid privilegedEntityId, Guid entityId)
        {
            if (GetEntity<IBOUser>(privilegedEntityId)?.IsAdministrator == true)
            {
                return true;
            }
            lock (m_grants)
            {
                return m_grants.Contains(((Guid)privilege, privilegedEntityId, entityId)) || m_grants.Contains(((Guid)privilege, privilegedEntityId, Guid.Empty));
            }
        }

        private static EntityType TypeOf(IBOEntity entity)
        {
            switch (entity)
            {
                case IBOCamera _: return EntityType.Camera;
                case IBOVideoEncoderDevice _: return EntityType.VideoEncoder;
                case IBOApplication _: return EntityType.Application;
                default: return EntityType.User;
            }
        }
    }
}
