/*
 * Adapts a datastore proxy to the PTZ data interface: it reads cameras, users and encoders from
 * the proxy's entity manager into ProxyBuffer objects, writes PTZ lock state back to cameras, and
 * turns the proxy's notifications into the interface's events. The constructor subscribes to log
 * on, log off, entity removal and entity invalidation, and OnDispose unsubscribes the two entity
 * handlers and clears the proxy on the entity manager's update queue. Invalidation handling and
 * UpdateCameras do their entity reads and edits inside work items on that same queue. For cameras
 * whose master role is another role, lock ownership is kept locally in CameraLocalLockingUserIds,
 * which UpdateCameras fills and GetCamera reads back.
 */
namespace Lantedor.VideoSurveillance.PtzManagement
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Contexts;
    using System.Runtime.Remoting.Lifetime;
    using System.Threading;
    using Lantedor.Archiver.Common;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Diagnostics.Tracing;
    using Lantedor.Sentinel.Common.CardHolder;
    using Lantedor.Sentinel.Common.DataSet.EntityQuery;
    using Lantedor.Sentinel.Common.Identification;
    using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
    using Lantedor.Sentinel.DSProxy.Helpers;
    using Lantedor.ServiceModel.Publishing;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Data.Codeplug;
    using Lantedor.Synergis.Common.Data.Util;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;
    using Lantedor.Synergis.Common.Interfaces.DataStore;
    using Lantedor.Synergis.Common.Interfaces.Security;
    using Lantedor.Synergis.Common.Interfaces.User;
    using Lantedor.Synergis.Common.Platform;
    using Lantedor.Synergis.Common.Platform.DataStore;
    using Lantedor.Synergis.Common.Platform.DataStore.EntityQuery;
    using Lantedor.Synergis.Common.Report;
    using Lantedor.Synergis.DataStore;
    using Lantedor.Synergis.Routables;
    using Lantedor.Synergis.Routables.Actions;
    using Lantedor.Synergis.Routables.Events;
    using Lantedor.VideoSurveillance.Common;
    using Lantedor.VideoSurveillance.BusinessObjects;

    /// <summary>
    /// Facade of dsProxy that is the medium for any change made to DS in this processor;
    /// Works like a replacement to DSProxy after it is not supported to instantiate a DSProxy;
    /// </summary>
    /// <remarks>
    /// We should refrain from using directly member of <see cref="IDatastoreProxy"/> for the following reason:
    /// Using member of <see cref="IDatastoreProxy"/> will cause a exception when the DS is UDP and the <see cref="IDatastoreProxy"/> running on the
    /// service is in disconnected state; Most of functions need to be preformed in order to make sure the service will not raise a exception
    /// in the mediate when DS is down so that this class having a <see cref="Action"/> object: <b>m_callbackDirectoryProxyUpdated</b> representing
    /// this responsibility to perform database operation.
    /// </remarks>   
    public class RemotePtzDataProxy : LantedorService, IPtzDataProxy
    {
        #region Fields/Readonly Fields
        /// <summary>
        /// Optional hook run once at the end of every UpdateCameras work item in place of
        /// SafeUpdateDS; it is null when the two-argument constructor is used and after disposal.
        /// </summary>
        private Action m_callbackDirectoryProxyUpdated;
        /// <summary>
        /// Source of every entity, security and event call below; OnDispose sets it to null inside
        /// a queued work item rather than on the disposing thread.
        /// </summary>
        private IDatastoreProxy m_proxy;
        #endregion Fields/Readonly Fields

        #region Properties
        /// <summary>
        /// Compared with each camera's Owners.MasterRole: when they match, this role writes lock
        /// state into the camera entity, otherwise it only records the locking user locally and
        /// sends lock or unlock actions.
        /// </summary>
        private Guid RoleEntityGuid { get; set; }
        #endregion Properties

        #region Interface Implementations
        /// <summary>
        /// Occurs when the value of the AllUser property has changed.
        /// </summary>
        public event EventHandler AllUserChanged;

        /// <summary>
        /// Occurs when camera changed.
        /// </summary>
        public event CameraChangedEventHandler CameraChanged;

        /// <summary>
        /// Occurs when camera removed.
        /// </summary>
        public event EntityDeletedEventHandler CameraRemoved;

        /// <summary>
        /// Occurs when connection established.
        /// </summary>
        public event EventHandler ConnectionEstablished;

        /// <summary>
        /// Occurs when connection lost.
        /// </summary>
        public event EventHandler ConnectionLost;

        /// <summary>
        /// Occurs when encoder changed.
        /// </summary>
        public event EncoderChangedEventHandler EncoderChanged;

        /// <summary>
        /// Occurs when encoder device removed.
        /// </summary>
        public event EntityDeletedEventHandler EncoderRemoved;

        /// <summary>
        /// Occurs when one of the users has changed.
        /// </summary>
        public event UserChangedEventHandler UserChanged;

        /// <summary>
        /// Occurs when user removed.
        /// </summary>
        public event EntityDeletedEventHandler UserRemoved;
        #endregion

        #region Constructors/Desctructors

        /// <summary>
        /// Camera guid to locally known locking user, kept only for cameras mastered by another
        /// role. UpdateCameras adds or replaces an entry while the incoming lock state is not
        /// Inactive and removes it when it is Inactive; GetCamera uses the entry in place of the
        /// camera's own locking user.
        /// </summary>
        private Dictionary<Guid, Guid> CameraLocalLockingUserIds { get; } = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Construct a new instance of <see cref="RemotePtzDataProxy"/> class
        /// </summary>
        /// <param name="proxy">a <see cref="IDatastoreProxy"/> object.</param>
        public RemotePtzDataProxy(IDatastoreProxy proxy, Guid roleEntityGuid)
            : this(proxy, roleEntityGuid, null /*callbackDirectoryProxyUpdated*/)
        {

        }

        /// <summary>
        /// Construct a new instance of <see cref="RemotePtzDataProxy"/> class
        /// </summary>
        /// <param name="proxy">a <see cref="IDatastoreProxy"/> object.</param>
        /// <param name="callbackDirectoryProxyUpdated">the callback to when when update de data store</param>
        public RemotePtzDataProxy(IDatastoreProxy proxy,
                                  Guid roleEntityGuid,
                                  Action callbackDirectoryProxyUpdated)
        {
            // The proxy must not be null, because its events and its entity manager are used for
            // subscription immediately below.
            m_proxy = proxy;
            RoleEntityGuid = roleEntityGuid;

            m_callbackDirectoryProxyUpdated = callbackDirectoryProxyUpdated;

            // Log off and log on on the proxy are forwarded unchanged as ConnectionLost and
            // ConnectionEstablished.
            m_proxy.LoggedOff += OnProxyLoggedOff;

            m_proxy.LoggedOn += OnProxyLoggedOn;

            // Removal and invalidation notifications are the only source of the Camera, Encoder
            // and User events this class raises.
            m_proxy.EntityManager.EntityRemoved += OnEntityRemoved;

            m_proxy.EntityManager.EntityInvalidated += OnEntityInvalidated;
        }

        /// <inheritdoc /> 
        protected override void OnDispose()
        {
            // Only the entity manager handlers are detached here, and only when both the proxy and
            // its entity manager exist.
            if (m_proxy != null &&
                    m_proxy.EntityManager != null)
            {
                m_proxy.EntityManager.EntityRemoved -= OnEntityRemoved;

                m_proxy.EntityManager.EntityInvalidated -= OnEntityInvalidated;

                // Clearing the reference is queued on the same update queue that runs the
                // invalidation and camera update work items, instead of being done directly on the
                // disposing thread.
                m_proxy.EntityManager.QueueUpdateWorkItem(() =>
                {
                    m_proxy = null;
                });
            }


            // Dropping the callback releases the reference to its target once the instance is
            // disposed.
            m_callbackDirectoryProxyUpdated = null;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Fired when an entity metadata has been invalidated
        /// </summary>
        private void OnEntityInvalidated(object sender, EntityInvalidatedEventArgs args)
        {
            // The outer catch also receives the ObjectDisposedException thrown below, and logs it
            // only while the proxy exists and is logged on, so after disposal invalidations are
            // ignored without a trace.
            try
            {
                // Changes made locally are skipped, so only updates that come from elsewhere
                // produce events.
                if (args.IsLocalUpdate)
                {
                    return;
                }

                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // Classification, reload and event raising all happen inside this work item, so
                // subscribers are called from the entity manager's update queue and not from the
                // notifying thread.
                m_proxy.EntityManager.QueueUpdateWorkItem(() =>
                {
                    try
                    {
                        // True when any camera's audit log setting or the system configuration's
                        // PTZ priorities changed; in that case every user is reloaded and a single
                        // AllUserChanged replaces the per-user UserChanged events.
                        bool haveAllUsersChanged = args.Updates.Any(
                            update => (update.EntityType == EntityType.Camera &&
                                      ((update.ValidFlag & ValidFlags.PtzCommandAuditLog) != 0)) ||
                                       (update.EntityType == EntityType.SystemConfiguration &&
                                       ((update.ValidFlag & ValidFlags.PtzPriorities) != 0)));

                        // Only camera updates touching priorities, idle action or security
                        // permissions raise CameraChanged; a camera update carrying only
                        // PtzCommandAuditLog sets the all-users flag above but is not in this
                        // list.
                        EventUpdateData[] cameras = args.Updates.Where(update => update.EntityType == EntityType.Camera &&
                                                                                 ((update.ValidFlag & (ValidFlags.PtzPriorities |
                                                                                                       ValidFlags.PtzIdleAction |
                                                                                                       ValidFlags.SecurityPermissions)) != 0)).ToArray();

                        // Encoders and users are selected only when their PermissionValue flag
                        // changed.
                        EventUpdateData[] encoders = args.Updates.Where(update => update.EntityType == EntityType.VideoEncoder &&
                                                                                      ((update.ValidFlag & ValidFlags.PermissionValue) != 0)).ToArray();

                        EventUpdateData[] users = args.Updates.Where(update => update.EntityType == EntityType.User &&
                                                                                  ((update.ValidFlag & ValidFlags.PermissionValue) != 0)).ToArray();

                        // We use a guid query in order to be able to batch all request to avoid to do multiple trip to the server
                        EntityGuidQuery query = new EntityGuidQuery();

                        // Each changed camera is reloaded with every flag GetCamera asks for plus
                        // AutoTrackingCapabilities, so the GetCamera calls below read entities
                        // refreshed by this query.
                        foreach (EventUpdateData representCamera in cameras)
                        {
                            query.AddQuery(representCamera.EntityGuid, EntityType.Camera, ValidFlags.PtzCommandAuditLog |
                                                                                          ValidFlags.PtzPriorities |
                                                                                          ValidFlags.PtzIdleAction |
                                                                                          ValidFlags.Entity |
                                                                                          ValidFlags.SecurityPermissions |
                                                                                          ValidFlags.AutoTrackingCapabilities);
                        }

                        foreach (EventUpdateData representVideoEncoder in encoders)
                        {
                            query.AddQuery(representVideoEncoder.EntityGuid, EntityType.VideoEncoder, ValidFlags.PermissionValue);
                        }

                        // Changed users are left out of the batch when all users will be reloaded
                        // by the second query below.
                        if (!haveAllUsersChanged)
                        {
                            foreach (EventUpdateData representUser in users)
                            {
                                query.AddQuery(representUser.EntityGuid, EntityType.User, ValidFlags.PermissionValue);
                            }
                        }

                        m_proxy.EntityManager.ExecuteEntityQuery(query);

                        foreach (EventUpdateData representCamera in cameras)
                        {
                            // GetCamera runs after the batched query, so the event carries the
                            // reloaded lock state, delays and idle action.
                            var camera = GetCamera(representCamera.EntityGuid);
                            ServiceLogger.Info?.Trace($"CameraChanged ({camera.Name}) UserId:{camera.LockingUserId} UserAppId:{camera.LockingUserAppId} LockState:{camera.LockState} timeUp:{camera.PtzLockTimeUp}");
                            CameraChanged?.Invoke(this, new CameraChangedEventArgs(camera));
                        }

                        foreach (EventUpdateData representVideoEncoder in encoders)
                        {
                            // The encoder is looked up only when someone subscribes, and an
                            // encoder that can no longer be found raises no event.
                            if (EncoderChanged != null)
                            {
                                ProxyBufferVideoEncoderDevice encoder = GetEncoder(representVideoEncoder.EntityGuid);

                                if (encoder != null)
                                {
                                    EncoderChanged(this, new EncoderChangedEventArgs(encoder));
                                }
                            }
                        }

                        if (haveAllUsersChanged)
                        {
                            // Every known user guid is queried with Entity and PtzPriorities, the
                            // same flags GetUser loads, before AllUserChanged is raised once.
                            List<Guid> userIds = m_proxy.EntityManager.GetEntityList(EntityType.User);

                            EntityGuidQuery queryAllUser = new EntityGuidQuery();

                            userIds.ForEach(p => queryAllUser.AddQuery(p, EntityType.User, ValidFlags.Entity | ValidFlags.PtzPriorities));

                            m_proxy.EntityManager.ExecuteEntityQuery(queryAllUser);

                            AllUserChanged?.Raise(this, EventArgs.Empty);
                        }
                        else
                        {
                            foreach (EventUpdateData representUser in users)
                            {
                                // Each changed user produces its own event built from the reloaded
                                // user through GetUser.
                                UserChanged?.Invoke(this, new UserChangedEventArgs(this.GetUser(representUser.EntityGuid)));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures in the work item are logged only while the proxy is logged on,
                        // so errors raised while disconnected from the directory are dropped
                        // silently.
                        if (m_proxy.IsLoggedOn)
                        {
                            ServiceLogger.TraceError(e, $"exception caught in OnEntityInvalidated.  Details: {e.Message}");
                        }
                    }
                });
            }
            catch (Exception e)
            {
                if (m_proxy != null && m_proxy.IsLoggedOn)
                {
                    ServiceLogger.TraceError(e, $"exception caught in OnEntityInvalidated.  Details: {e.Message}");
                }
            }
        }

        /// <summary>
        /// Fired when an entity is deleted
        /// </summary>
        private void OnEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            // Unlike the invalidation handler, nothing catches this exception, so it propagates to
            // the code that raised EntityRemoved.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Each removed entity maps by type to one removal event carrying only its guid; other
            // entity types are ignored.
            foreach (EventInsertData updateData in e.Updates)
            {
                switch (updateData.EntityType)
                {
                    case EntityType.User:

                        if (UserRemoved != null)
                        {
                            UserRemoved(this, new EntityDeletedEventArgs(updateData.EntityGuid));
                        }
                        break;

                    case EntityType.VideoEncoder:
                        if (EncoderRemoved != null)
                        {
                            EncoderRemoved(this, new EntityDeletedEventArgs(updateData.EntityGuid));
                        }
                        break;

                    case EntityType.Camera:
                        if (CameraRemoved != null)
                        {
                            CameraRemoved(this, new EntityDeletedEventArgs(updateData.EntityGuid));
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Fired when the proxy lose communication with back-end
        /// </summary>
        private void OnProxyLoggedOff(object sender, EventArgs e)
        {
            ConnectionLost?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fired when the proxy established communication with back-end
        /// </summary>
        private void OnProxyLoggedOn(object sender, EventArgs e)
        {
            ConnectionEstablished?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public ProxyBufferApplicationInfo GetApplicationInfo(Guid applicationId)
        {
            // Unlike the other getters, this one has no disposal check before using the proxy.
            IBOApplication application = this.m_proxy.EntityManager.GetEntity<IBOApplication>(applicationId);

            if (application != null)
            {
                return new ProxyBufferApplicationInfo(application.AppType,
                                                      application.ApplicationVersion,
                                                      application.MachineName);
            }

            // An unknown application guid is reported as a Client with empty version and machine
            // name, so callers always get a non-null result.
            return new ProxyBufferApplicationInfo(ApplicationType.Client, string.Empty, string.Empty);
        }

        /// <inheritdoc />
        public ProxyBufferCamera GetCamera(Guid cameraGuid)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // The camera is loaded with the PTZ, entity and security flags the buffer needs; a
            // camera that cannot be found yields null.
            var camera = m_proxy.EntityManager.GetEntity<IBOCamera>(cameraGuid,
                                                                    EntityType.Camera,
                                                                    ValidFlags.PtzCommandAuditLog |
                                                                    ValidFlags.PtzPriorities |
                                                                    ValidFlags.PtzIdleAction |
                                                                    ValidFlags.Entity |
                                                                    ValidFlags.SecurityPermissions);

            if (camera is null)
            {
                return null;
            }

            Guid lockingUserId = camera.LockingUserId;
            var lockingUserMultilevelInfo = camera.LockingUserMultilevelInfo;
            var federationUserMultilevelInfo = camera.FederationUserMultilevelInfo;
            // The federation user is the UserId of the first federation entry, or Guid.Empty when
            // that list is null or empty.
            var federationUserId = federationUserMultilevelInfo?.FirstOrDefault()?.UserId ?? Guid.Empty;
            // For a camera mastered by another role, a locking user equal to the federation user
            // is replaced by the locally recorded one. For example, if the camera reports
            // federation user F as locker and UpdateCameras recorded local user U for it, the
            // buffer reports U. The multilevel list is also cut down to its last entry.
            if (camera.Owners.MasterRole != RoleEntityGuid)
            {
                if (lockingUserId == federationUserId && CameraLocalLockingUserIds.TryGetValue(cameraGuid, out Guid localLockingUserId))
                {
                    lockingUserId = localLockingUserId;
                }

                if (!lockingUserMultilevelInfo.IsNullOrEmpty())
                {
                    lockingUserMultilevelInfo = new List<ILockingUserInfo>() { lockingUserMultilevelInfo.Last() };
                }
            }

            var hierarchicalParents = new List<Guid>();
            // The list is filled through the ref parameter with every hierarchical parent of the
            // camera.
            camera.GetAllHierarchicalParents(ref hierarchicalParents);

            // Lock and idle delays are stored as whole seconds and converted through ticks, for
            // example a PtzLockDelay of 30 gives 30 × 10,000,000 ticks, which is 30 seconds.
            return new ProxyBufferCamera
            {
                Id = cameraGuid,
                LockState = camera.LockState,
                LockingUserId = lockingUserId,
                LockingUserAppId = camera.LockingUserAppId,
                LockingUserMultilevelInfo = lockingUserMultilevelInfo,
                LockDelay = TimeSpan.FromTicks(camera.PtzLockDelay * TimeSpan.TicksPerSecond),
                IdleDelay = TimeSpan.FromTicks(camera.PtzIdleDelay * TimeSpan.TicksPerSecond),
                PtzLockTimeUp = camera.PtzLockStateTimeUp,
                Name = camera.Name,
                IdleAction = camera.PtzIdleAction,
                IdleActionNumber = camera.PtzIdleActionNumber,
                EncoderId = camera.VideoEncoderDevice,
                HierarchicalParents = hierarchicalParents,
                FederationUserId = federationUserId,
                FederationUserSecurityLevel = camera.GetUserSecurityLevel()
            };
        }

        /// <inheritdoc />
        public string GetDescriptionHelper(List<DescriptionParameter> parameters, int template)
        {
            try
            {
                // Each DescriptionParameter becomes a Parameter carrying its value and its
                // keep-current-format flag, in the same order.
                List<Parameter> dToneParameters = new List<Parameter>();

                foreach (DescriptionParameter parameter in parameters)
                {
                    Parameter param = new Parameter(parameter.ParameterValue, parameter.KeepCurentFormat);
                    dToneParameters.Add(param);
                }

                // The event manager builds the description from the template number and
                // parameters, and the result is returned in serialized form.
                return m_proxy.EventManager.BuildDescriptionHelper(dToneParameters, template).Serialize();
            }
            catch (Exception)
            {
                // Any failure, including a null parameter list, yields an empty string instead of
                // an exception.
                return string.Empty;
            }
        }

        /// <inheritdoc />
        public ProxyBufferVideoEncoderDevice GetEncoder(Guid encoderGuid)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Looked up without validity flags; null is returned when no encoder has that guid.
            IBOVideoEncoderDevice videoEncoderDevice = m_proxy.EntityManager.GetEntity<IBOVideoEncoderDevice>(encoderGuid);

            if (videoEncoderDevice == null)
            {
                return null;
            }

            return new ProxyBufferVideoEncoderDevice
            {
                Id = videoEncoderDevice.EntityGuid,
                CameraId = videoEncoderDevice.CameraId
            };
        }

        /// <inheritdoc />
        public bool GetIsPrivilegeGranted(Guid privilege,
                                          Guid privilegedEntityId,
                                          Guid entityId)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // The privilege guid is turned into a Privilege by explicit cast before the security
            // manager checks it for the two entities.
            return m_proxy.SecurityManager.IsPrivilegeGranted((Privilege)privilege, privilegedEntityId, entityId);
        }

        /// <inheritdoc />
        public ProxyBufferUser GetUser(Guid userGuid)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Loaded with PtzPriorities and Entity, the same flags the all-users reload in
            // OnEntityInvalidated requests.
            IBOUser user = m_proxy.EntityManager.GetEntity<IBOUser>(userGuid,
                                                                    EntityType.User,
                                                                    ValidFlags.PtzPriorities |
                                                                    ValidFlags.Entity);

            if (user == null)
            {
                return null;
            }

            // The user's general PTZ priority is its security level; per-task overrides are added
            // below.
            ProxyBufferUser proxyBufferUser = new ProxyBufferUser
            {
                Id = userGuid,
                PtzPriority = user.SecurityLevel,
                IsAdministrator = user.IsAdministrator,
                Name = user.Name
            };

            // Every priority from the recursive list is added as task to priority, with the
            // priority narrowed to a byte.
            foreach (IPtzPriority ptzPriority in user.PtzPrioritiesRecursive)
            {
                proxyBufferUser.PtzPrioritiesOverride.Add(ptzPriority.Task, (byte)ptzPriority.Priority);
            }

            return proxyBufferUser;
        }

        /// <inheritdoc />
        public ProxyBufferVideoEncoderDevice GetVideoEncoderDevice(Guid videoEncoderDeviceGuid)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // A real encoder entity is tried first and reported with its own camera.
            IBOVideoEncoderDevice videoEncoderDevice = m_proxy.EntityManager.GetEntity<IBOVideoEncoderDevice>(videoEncoderDeviceGuid);

            if (videoEncoderDevice != null)
            {
                return new ProxyBufferVideoEncoderDevice
                {
                    Id = videoEncoderDeviceGuid,
                    CameraId = videoEncoderDevice.CameraId
                };
            }

            // When the PTZ reference a video encoder but the fct expect to have the ptz
            // By using the archiver Guid convention we can retrieve the camera guid and build a dummy encoder

            IBOCamera camera = m_proxy.EntityManager.GetEntity<IBOCamera>(videoEncoderDeviceGuid.ToCameraId());

            // When no encoder exists, a placeholder encoder is built whose Id is the requested
            // guid and whose CameraId is the camera found through ToCameraId.
            if (camera != null)
            {
                return new ProxyBufferVideoEncoderDevice
                {
                    Id = videoEncoderDeviceGuid,
                    CameraId = camera.EntityGuid
                };
            }

            // Null only when neither an encoder nor a matching camera exists.
            return null;
        }

        /// <inheritdoc />
        public bool IsEnabledAuditLog(Guid ptzCommands)
        {
            IBOSystemConfiguration systemConfiguration = m_proxy.EntityManager.SystemConfiguration;
            // The comparison with true turns a missing system configuration into false.
            return systemConfiguration?.IsEnabledAuditLog(ptzCommands) == true;
        }

        /// <inheritdoc />
        public void SendRoutable(Routable routable)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Events go through SendRoutable, actions are cast and sent through SendAction, and
            // any other routable type is not sent.
            if (routable.RoutableType == RoutableType.Event)
            {
                m_proxy.EventManager.SendRoutable(routable);
                return;
            }

            if (routable.RoutableType == RoutableType.Action)
            {
                m_proxy.EventManager.SendAction((RoutableAction)routable);
            }
        }

        /// <inheritdoc />
        public void UpdateCameras(IEnumerable<ProxyBufferCamera> cameras)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // The caller blocks until the work item finishes, and the camera sequence is
            // enumerated inside it, so a lazy sequence is evaluated on the update queue.
            m_proxy.EntityManager.QueueAndWaitUpdateWorkItem(() =>
            {
                foreach (var camera in cameras)
                {
                    var bOCamera = m_proxy.EntityManager.GetEntity<IBOCamera>(camera.Id);
                    // Cameras that cannot be found in the entity manager are skipped without
                    // error.
                    if (bOCamera != null)
                    {
                        ServiceLogger.Info?.Trace($"UpdateCamera ({bOCamera.Name}) IsMaster:{bOCamera.Owners.MasterRole == RoleEntityGuid} UserId:{camera.LockingUserId} UserAppId:{camera.LockingUserAppId} lockState:{camera.LockState} timeUp:{camera.PtzLockTimeUp}");

                        if (bOCamera.Owners.MasterRole == RoleEntityGuid)
                        {
                            // On the master role the lock fields are written inside one
                            // BeginEdit/EndEdit pair.
                            bOCamera.BeginEdit();
                            bOCamera.LockingUserAppId = camera.LockingUserAppId;
                            // The incoming list is copied into a new list, and a null or empty
                            // list is stored as an empty list.
                            bOCamera.LockingUserMultilevelInfo = camera.LockingUserMultilevelInfo.IsNullOrEmpty() ? new List<ILockingUserInfo>() : new List<ILockingUserInfo>(camera.LockingUserMultilevelInfo);
                            if (!bOCamera.LockingUserMultilevelInfo.IsNullOrEmpty())
                            {
                                // The newest, last entry is always stored with SkipPtzEvaluation
                                // false, whatever the incoming value was.
                                bOCamera.LockingUserMultilevelInfo.Last().SkipPtzEvaluation = false;
                            }

                            bOCamera.LockState = camera.LockState;
                            bOCamera.PtzLockStateTimeUp = camera.PtzLockTimeUp;
                            bOCamera.EndEdit();
                        }
                        else
                        {
                            // The previous local locker is read before the map changes, so an
                            // unlock whose incoming LockingUserId is empty can still name the user
                            // who held the lock.
                            CameraLocalLockingUserIds.TryGetValue(camera.Id, out Guid localLockingUserId);

                            if (camera.LockState != PtzLockState.Inactive)
                            {
                                CameraLocalLockingUserIds.AddOrUpdate(camera.Id, camera.LockingUserId, g => camera.LockingUserId);
                            }
                            else
                            {
                                CameraLocalLockingUserIds.Remove(camera.Id);
                            }

                            // Send the command to the trigger/action engine only if the camera is now lock/unlock.
                            // The others state don't need to be send to the trigger/action engine;
                            if (((bOCamera.LockState != PtzLockState.Locked) && (camera.LockState == PtzLockState.Locked)) ||
                                ((bOCamera.LockState == PtzLockState.Locked) && (camera.LockState != PtzLockState.Locked)))
                            {
                                int traceDetail = 1;
                                int delay = 0;
                                PtzCommandType ptzCommandType = camera.LockState == PtzLockState.Locked ? PtzCommandType.Lock : PtzCommandType.Unlock;
                                var action = ActionHelper.CreateActionPtzCommand(m_proxy, bOCamera.EntityGuid, ptzCommandType, traceDetail, delay);
                                if (action is PtzCommandAction cameraAction)
                                {
                                    // The action's locking chain starts from the camera's
                                    // federation users, converted entry by entry into
                                    // LockingUserInfo.
                                    cameraAction.UserLockingMultiLevelInfo = new List<ILockingUserInfo>(bOCamera.FederationUserMultilevelInfo.Select(user => new LockingUserInfo(user.UserId, (int)user.UserLevel, user.RemoteSystemId, user.SkipPtzEvaluation)));
                                    // This is the case that the same user unlock a locked(by itself) camera.
                                    // We can't use FederationUser here because the unlock action always uses the current user's seculevel
                                    var lastUser = m_proxy.EntityManager.GetEntity<IBOUser>(camera.LockingUserId != Guid.Empty ? camera.LockingUserId : localLockingUserId);

                                    // In case of error DS or something evil happens, lastUser could be null
                                    if (lastUser != null)
                                    {
                                        // The local user is appended last with its security level
                                        // for this camera and the system id taken from the
                                        // license, with SkipPtzEvaluation false.
                                        cameraAction.UserLockingMultiLevelInfo.Add(new LockingUserInfo(lastUser.EntityGuid, (int)lastUser.GetSecurityLevelForCamera(bOCamera.EntityGuid),
                                            m_proxy.EntityManager.SystemConfiguration.License.ActualLicenseObject.SystemId, false));
                                    }
                                }
                                // The action is sent even when it is not a PtzCommandAction, in
                                // which case no locking chain is attached.
                                m_proxy.EventManager.SendAction(action);
                                if (ServiceLogger.IsInformationEnabled)
                                {
                                    new TraceEntry($"SendPtzAction commandType:{ptzCommandType}")
                                        .SetDetailedMessage($"FromAgent: UserId:{camera.LockingUserId} UserAppId:{camera.LockingUserAppId} lockState:{camera.LockState} timeUp:{camera.PtzLockTimeUp}\r\n" +
                                                            $"FromBO:    UserId:{bOCamera.LockingUserId} UserAppId:{bOCamera.LockingUserAppId} lockState:{bOCamera.LockState} timeUp:{bOCamera.PtzLockStateTimeUp}");
                                }

                            }
                        }
                    }
                }

                // Called once per UpdateCameras call after all cameras, even when no camera was
                // found or changed; SafeUpdateDS is used only when no callback was given.
                if (m_callbackDirectoryProxyUpdated != null)
                {
                    m_callbackDirectoryProxyUpdated();
                }
                else
                {
                    m_proxy.EntityManager.SafeUpdateDS();
                }
            });
        }
        #endregion
    }
}
