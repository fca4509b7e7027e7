namespace Lantedor.VideoSurveillance.PtzManagement
{
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Routables;
    using Lantedor.Threading.Tasks;
    using Lantedor.VideoSurveillance.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// PTZ Proxy Buffer
    /// </summary>
    public class ProxyBuffer : IDisposable
    {
        #region Public Properties
        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }
        #endregion Public Properties

        #region Private Properties
        /// <summary>
        /// Gets or sets the Logger.
        /// </summary>
        private ILogger Logger { get; set; }
        #endregion

        #region Fields
        /// <summary>
        /// Each cache holds at most 1000 entries; what happens when that capacity is exceeded is
        /// decided by CircularLinkedList, so an entry may drop out and be fetched again from the
        /// proxy on its next lookup.
        /// </summary>
        private readonly CircularLinkedList<ProxyBufferCamera> m_cameras = new CircularLinkedList<ProxyBufferCamera>(1000);
        /// <summary>
        /// Cameras whose lock fields were changed locally and not yet queued for the proxy, keyed
        /// by id so that repeated edits to one camera are queued once.
        /// </summary>
        private readonly Dictionary<Guid, ProxyBufferCamera> m_editedCameras = new Dictionary<Guid, ProxyBufferCamera>();
        private readonly CircularLinkedList<ProxyBufferVideoEncoderDevice> m_encoders = new CircularLinkedList<ProxyBufferVideoEncoderDevice>(1000);
        private readonly IPtzDataProxy m_ptzProxy;
        /// <summary>
        /// Snapshots waiting for the background sender; a later edit to the same camera replaces
        /// the earlier snapshot, so only the latest state is sent.
        /// </summary>
        private readonly Dictionary<Guid, ProxyBufferCamera> m_pendingUpdates = new Dictionary<Guid, ProxyBufferCamera>();
        /// <summary>
        /// Guards m_pendingUpdates between the caller of ReleaseProxyUpdates and the background
        /// task that drains it.
        /// </summary>
        private readonly object m_pendingUpdatesLock = new object();
        private readonly CircularLinkedList<ProxyBufferUser> m_users = new CircularLinkedList<ProxyBufferUser>(1000);
        private bool m_proxyOnline;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the entities
        /// </summary>
        /// <param name="logger">Logger </param>
        public ProxyBuffer(IPtzDataProxy ptzProxy, ILogger logger)
        {
            // Every query and event below depends on the proxy, so a null proxy is rejected here
            // rather than on first use.
            Guard.ArgumentNotNull(ptzProxy, "ptzProxy");

            // With no logger supplied, a fixed name is used for the instance logger instead.
            Logger = GlobalLogManager.CreateInstanceLogger(this, logger == null ? "PtzManagementProxyBuffer" : logger.Name);

            m_ptzProxy = ptzProxy;
            // The proxy is assumed online at start; only ConnectionLost turns this off.
            m_proxyOnline = true;
            m_ptzProxy.ConnectionEstablished += new EventHandler(OnProxyConnectionEstablished);
            m_ptzProxy.ConnectionLost += new EventHandler(OnProxyConnectionLost);
            m_ptzProxy.UserChanged += new UserChangedEventHandler(OnProxyUserChanged);
            m_ptzProxy.CameraChanged += new CameraChangedEventHandler(OnProxyCameraChanged);
            m_ptzProxy.EncoderChanged += new EncoderChangedEventHandler(OnProxyEncoderChanged);
            m_ptzProxy.UserRemoved += new EntityDeletedEventHandler(OnProxyUserRemoved);
            m_ptzProxy.CameraRemoved += new EntityDeletedEventHandler(OnProxyCameraRemoved);
            m_ptzProxy.EncoderRemoved += new EntityDeletedEventHandler(OnProxyEncoderRemoved);
            m_ptzProxy.AllUserChanged += new EventHandler(OnAllUserChanged);
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// The dispose method
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            try
            {
                // Unsubscribing with new delegates works because delegate removal compares target
                // and method, not instance.
                m_ptzProxy.ConnectionEstablished -= new EventHandler(OnProxyConnectionEstablished);
                m_ptzProxy.ConnectionLost -= new EventHandler(OnProxyConnectionLost);
                m_ptzProxy.UserChanged -= new UserChangedEventHandler(OnProxyUserChanged);
                m_ptzProxy.CameraChanged -= new CameraChangedEventHandler(OnProxyCameraChanged);
                m_ptzProxy.EncoderChanged -= new EncoderChangedEventHandler(OnProxyEncoderChanged);
                m_ptzProxy.UserRemoved -= new EntityDeletedEventHandler(OnProxyUserRemoved);
                m_ptzProxy.CameraRemoved -= new EntityDeletedEventHandler(OnProxyCameraRemoved);
                m_ptzProxy.EncoderRemoved -= new EntityDeletedEventHandler(OnProxyEncoderRemoved);
                m_ptzProxy.AllUserChanged -= new EventHandler(OnAllUserChanged);
                // This buffer owns the proxy and disposes it, so the proxy must not be shared with
                // another owner.
                m_ptzProxy.Dispose();
                ((IDisposable)Logger).Dispose();
            }
            catch (Exception ex)
            {
                // Any failure while detaching is only logged, and the instance is still marked
                // disposed below, so Dispose never throws and never retries.
                Logger.TraceWarning(ex, "Exception in Dispose Method.");
            }
            IsDisposed = true;
        }

        /// <summary>
        /// Unlike the single-user events, this drops every cached user; each is reloaded from the
        /// proxy on its next lookup.
        /// </summary>
        private void OnAllUserChanged(object sender, EventArgs e)
        {
            lock (m_users)
            {
                m_users.Clear();
            }
        }

        /// <summary>
        /// Only cameras already cached are replaced; an unknown camera is not added, so the cache
        /// fills only on lookup.
        /// </summary>
        private void OnProxyCameraChanged(object sender, CameraChangedEventArgs e)
        {
            lock (m_cameras)
            {
                var index = m_cameras.IndexOf(delegate (ProxyBufferCamera cam)
                {
                    return cam.Id == e.Camera.Id;
                });

                if (index != -1)
                {
                    // The cached object is replaced, not updated in place, so an entry already
                    // waiting in m_editedCameras keeps pointing to the old object.
                    m_cameras[index] = e.Camera;
                }
            }
        }

        private void OnProxyCameraRemoved(object sender, EntityDeletedEventArgs e)
        {
            lock (m_cameras)
            {
                var index = m_cameras.IndexOf(delegate (ProxyBufferCamera cam)
                {
                    return cam.Id == e.Entity;
                });

                if (index != -1)
                {
                    m_cameras.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Data may have changed while disconnected, so every cache is cleared before the proxy is
        /// reported online again.
        /// </summary>
        private void OnProxyConnectionEstablished(object sender, EventArgs e)
        {
            FlushAll();
            m_proxyOnline = true;
        }

        private void OnProxyConnectionLost(object sender, EventArgs e)
        {
            m_proxyOnline = false;
        }

        private void OnProxyEncoderChanged(object sender, EncoderChangedEventArgs e)
        {
            lock (m_encoders)
            {
                // Replaces a cached encoder only; an encoder that was never looked up stays
                // uncached.
                var index = m_encoders.IndexOf(delegate (ProxyBufferVideoEncoderDevice cam)
                {
                    return cam.Id == e.Encoder.Id;
                });

                if (index != -1)
                {
                    m_encoders[index] = e.Encoder;
                }
            }
        }

        private void OnProxyEncoderRemoved(object sender, EntityDeletedEventArgs e)
        {
            lock (m_encoders)
            {
                var index = m_encoders.IndexOf(delegate (ProxyBufferVideoEncoderDevice cam)
                {
                    return cam.Id == e.Entity;
                });

                if (index != -1)
                {
                    m_encoders.RemoveAt(index);
                }
            }
        }

        private void OnProxyUserChanged(object sender, UserChangedEventArgs e)
        {
            // A change event without a user is ignored rather than treated as a removal.
            if (e.User == null)
            {
                return;
            }

            lock (m_users)
            {
                // Only a cached user is replaced, so cached privileges for that user are lost
                // along with the old object.
                var index = m_users.IndexOf(delegate (ProxyBufferUser u)
                {
                    return u.Id == e.User.Id;
                });

                if (index != -1)
                {
                    m_users[index] = e.User;
                }
            }
        }

        private void OnProxyUserRemoved(object sender, EntityDeletedEventArgs e)
        {
            lock (m_users)
            {
                var index = m_users.IndexOf(delegate (ProxyBufferUser u)
                {
                    return u.Id == e.Entity;
                });

                if (index != -1)
                {
                    m_users.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Checks if a camera exists
        /// </summary>
        /// <param name="cameraId">camera id</param>
        /// <returns>Is found</returns>
        public bool CameraExists(Guid cameraId)
        {
            // This lookup may call the proxy and cache the camera as a side effect.
            return (GetCamera(cameraId) != null);
        }

        /// <summary>
        /// Clears all cached data
        /// </summary>
        public void FlushAll()
        {
            // Each cache is cleared under its own lock, one after another, so a reader may briefly
            // see some caches cleared and others not.
            lock (m_users)
            {
                m_users.Clear();
            }

            lock (m_cameras)
            {
                m_cameras.Clear();
            }

            // Local edits not yet passed to ReleaseProxyUpdates are dropped here and never sent;
            // snapshots already in m_pendingUpdates are kept.
            lock (m_editedCameras)
            {
                m_editedCameras.Clear();
            }

            lock (m_encoders)
            {
                m_encoders.Clear();
            }
        }

        /// <summary>
        /// Flushes all the users
        /// </summary>
        public void FlushAllUsers()
        {
            lock (m_users)
            {
                m_users.Clear();
            }
        }

        /// <summary>
        /// Gets the information of the application specified
        /// </summary>
        /// <param name="applicationId">id of the application</param>
        /// <returns>Application information</returns>
        public ProxyBufferApplicationInfo GetApplicationInfo(Guid applicationId)
        {
            return m_ptzProxy.GetApplicationInfo(applicationId);
        }

        /// <summary>
        /// Gets the id of the encoder that contains the camera id provided
        /// </summary>
        /// <param name="cameraId">The guid of the camera</param>
        /// <returns>Returns the encoder id that contains the camera or Guid.Empty if the camera wasn't found</returns>
        public Guid GetCameraEncoderId(Guid cameraId)
        {
            var camera = GetCamera(cameraId);

            if (camera != null)
            {
                // An unknown camera gives Guid.Empty, which cannot be told apart from a camera
                // with no encoder.
                return camera.EncoderId;
            }
            else
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the Ptz Idle action of the camera specified
        /// </summary>
        /// <param name="cameraId">Id of the camera specified</param>
        /// <returns>Action of the camera specified</returns>
        public PtzIdleActionType GetCameraIdleAction(Guid cameraId)
        {
            var camera = GetCamera(cameraId);

            if (camera != null)
            {
                return camera.IdleAction;
            }
            else
            {
                // An unknown camera reports no idle action, and the getters below likewise return
                // neutral defaults instead of failing.
                return PtzIdleActionType.DoNothing;
            }
        }

        /// <summary>
        /// Gets the Ptz idle action number of the camera specified
        /// </summary>
        /// <param name="cameraId">Id of the camera specified</param>
        /// <returns>idle action number of the camera specified</returns>
        public int GetCameraIdleActionNumber(Guid cameraId)
        {
            var camera = GetCamera(cameraId);

            if (camera != null)
            {
                return camera.IdleActionNumber;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the Ptz Idle delay of the camera specified
        /// </summary>
        /// <param name="cameraId">Id of the camera specified</param>
        /// <returns>Delay of the camera specified</returns>
        public TimeSpan GetCameraIdleDelay(Guid cameraId)
        {
            var camera = GetCamera(cameraId);

            if (camera != null)
            {
                return camera.IdleDelay;
            }
            else
            {
                return Constants.DefaultCameraIdleDelay;
            }
        }

        /// <summary>
        /// Gets the Ptz Lock delay of the camera specified
        /// </summary>
        /// <param name="cameraId">Id of the camera specified</param>
        /// <returns>Lock Delay of the camera specified</returns>
        public TimeSpan GetCameraLockDelay(Guid cameraId)
        {
            var camera = GetCamera(cameraId);

            if (camera != null)
            {
                return camera.LockDelay;
            }
            else
            {
                return Constants.DefaultCameraLockDelay;
            }
        }

        /// <summary>
        /// Gets the name of a camera
        /// </summary>
        /// <param name="cameraId">id of the camera</param>
        /// <returns>Name</returns>
        public string GetCameraName(Guid cameraId)
        {
            var camera = GetCamera(cameraId);

            if (camera != null)
            {
                return camera.Name;
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Gets the Ptz TimeUp of the camera specified
        /// </summary>
        /// <param name="cameraId">Id of the camera specified</param>
        /// <returns>TimeUp of the camera specified</returns>
        public DateTime GetCameraTimeUp(Guid cameraId)
        {
            var camera = GetCamera(cameraId);

            if (camera != null)
            {
                return camera.PtzLockTimeUp;
            }
            else
            {
                // DateTime.MinValue stands for "no time-up" on an unknown camera.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Helper that creates a string routable component of an Audit Log
        /// </summary>
        /// <param name="parameters">List of all the parameters</param>
        /// <param name="template">Description template. Should always be 0</param>
        /// <returns>String composed of all the parameters at the end of the function</returns>
        public string GetDescriptionHelper(List<DescriptionParameter> parameters, int template)
        {
            return m_ptzProxy.GetDescriptionHelper(parameters, template);
        }

        /// <summary>
        /// This function will perform the check on the buffer before doing the check with the Proxy.
        /// Therefore, this function could be used to reduce some call when using the PhysicalIdEnabled or ManualVideoDecodingEnabled on the video encoder device.
        /// </summary>
        /// <param name="encoderId">Video encoder device id that we want</param>
        /// <returns>the ptzDataProxy of the encoder.</returns>
        public ProxyBufferVideoEncoderDevice GetEncoder(Guid encoderId)
        {
            lock (m_encoders)
            {
                // The cache is checked first; on a miss the proxy is asked while the lock is held,
                // so concurrent misses wait for each other and the encoder is added only once.
                var enc = m_encoders.FirstOrDefault(e => e.Id == encoderId);

                if (enc != null)
                {
                    return enc;
                }

                enc = m_ptzProxy.GetVideoEncoderDevice(encoderId);
                if (enc != null)
                {
                    // A null result is not cached, so an unknown id calls the proxy every time it
                    // is asked for.
                    m_encoders.Add(enc);
                }

                return enc;
            }
        }

        /// <summary>
        /// Gets the state of the lock for the camera specified
        /// </summary>
        /// <param name="cameraId">id of the camera</param>
        /// <returns>State of the camera lock</returns>
        public PtzLockState GetLockState(Guid cameraId)
        {
            var camera = GetCamera(cameraId);

            if (camera != null)
            {
                return camera.LockState;
            }
            else
            {
                // An unknown camera reports the default lock state, which IsLocked treats as
                // unlocked.
                return default(PtzLockState);
            }
        }

        /// <summary>
        /// Gets the user application that locked the camera
        /// </summary>
        /// <param name="cameraId">id of the camera that we want the user app info</param>
        /// <returns>user app id or Guid.Empty if no user app locking the camera</returns>
        public Guid GetUserAppLockingCamera(Guid cameraId)
        {
            var camera = GetCamera(cameraId);

            if (camera != null)
            {
                return camera.LockingUserAppId;
            }
            else
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the user that locked the camera
        /// </summary>
        /// <param name="cameraId">id of the camera that we want the user info</param>
        /// <returns>user id or Guid.Empty if no user locking the camera</returns>
        public Guid GetUserLockingCamera(Guid cameraId)
        {
            var camera = GetCamera(cameraId);

            if (camera != null)
            {
                return camera.LockingUserId;
            }
            else
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the PtzLockInformation for the given camera id
        /// </summary>
        /// <param name="cameraId">Camera Id</param>
        /// <returns>Camera Lock information</returns>
        public List<ILockingUserInfo> GetCameraLockingUserInfo(Guid cameraId)
        {
            var camera = GetCamera(cameraId);
            if (camera != null)
            {
                var lockingUserInfo = camera.LockingUserMultilevelInfo;

                if (!lockingUserInfo.IsNullOrEmpty())
                {
                    if (lockingUserInfo.Count == 1)
                    {
                        // A single local lock entry, one with an empty RemoteSystemId, is rebuilt
                        // with the user's current priority, so the level returned reflects the
                        // user cache rather than the value stored on the camera.
                        if (lockingUserInfo.Any(x => x.RemoteSystemId == string.Empty))
                        {
                            var userId = lockingUserInfo.First().UserId;
                            var userPriority = this.GetUserPriority(userId);

                            // A new list is built, so the camera's stored list is not changed.
                            lockingUserInfo = new List<ILockingUserInfo>() {
                                new LockingUserInfo()
                                {
                                    UserId = userId,
                                    UserLevel = userPriority
                                }
                            };
                        }
                    }

                    // For any other non-empty list the camera's own list is returned, so callers
                    // must not modify it.
                    return lockingUserInfo;
                }
            }

            // Null, not an empty list, means unknown camera or no locking users.
            return null;
        }

        /// <summary>
        /// Gets the user name of the id specified
        /// </summary>
        /// <param name="userId">user id</param>
        /// <returns>user name or string.empty if the user id was not found</returns>
        public string GetUserName(Guid userId)
        {
            var user = GetUser(userId);

            if (user != null)
            {
                return user.Name;
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Gets the priority of the requested user
        /// </summary>
        /// <param name="userId">id of the user</param>
        /// <returns>priority of the user or 254 if user not found</returns>
        public byte GetUserPriority(Guid userId)
        {
            var user = GetUser(userId);

            if (user != null)
            {
                return user.PtzPriority;
            }
            else
            {
                // 254 is the priority returned for an unknown user.
                return 254;
            }
        }

        /// <summary>
        /// Get the Ptz priority of a given user for a given camera including PtzPriorityOverride
        /// </summary>
        /// <param name="userId">Id of the user specified</param>
        /// <param name="cameraId">Id of the camera specified on which we wanted to check the priority</param>
        /// <returns>Priority of the user specified</returns>
        public byte GetUserPriority(Guid userId, Guid cameraId)
        {
            var user = GetUser(userId);
            // The camera is looked up even when the user is unknown, which can cause a proxy call
            // and cache the camera.
            var camera = GetCamera(cameraId);

            if (user != null)
            {
                // An override on the camera itself wins over an override on any of its
                // hierarchical parents.
                if (user.PtzPrioritiesOverride.ContainsKey(cameraId))
                {
                    return user.PtzPrioritiesOverride[cameraId];
                }
                else if (camera != null && user.PtzPrioritiesOverride.Keys.Any(x => camera.HierarchicalParents.Any(p => p == x)))
                {
                    // When several parents have overrides, the first one in the dictionary's order
                    // wins, not the nearest parent.
                    return user.PtzPrioritiesOverride.First(x => camera.HierarchicalParents.Exists(p => p == x.Key)).Value;
                }
                else
                {
                    return user.PtzPriority;
                }
            }
            else
            {
                return 254;
            }
        }

        /// <summary>
        /// Checks if a user is an admin
        /// </summary>
        /// <param name="userId">id of the user</param>
        /// <returns>is admin</returns>
        public bool IsAdmin(Guid userId)
        {
            var user = GetUser(userId);

            if (user == null)
            {
                return false;
            }
            else
            {
                return user.IsAdministrator;
            }
        }

        /// <summary>
        /// Checks if the camera specified is locked by another user
        /// </summary>
        /// <param name="cameraId">Id of the camera specified</param>
        /// <param name="userId">Id of the user specified</param>
        /// <returns>true if the camera specified is locked by another user</returns>
        public bool IsCameraLockedByAnotherUser(Guid cameraId, Guid userId)
        {
            var ownerId = GetUserLockingCamera(cameraId);

            // An unlocked camera and an unknown camera both give Guid.Empty, so neither counts as
            // locked by someone else.
            return ownerId != Guid.Empty && ownerId != userId;
        }

        /// <summary>
        /// Checks if the camera specified is locked by another user
        /// </summary>
        /// <param name="cameraId">Id of the camera specified</param>
        /// <param name="lockingUsersInfos">Guid of the lockingUserInfo to test</param>
        /// <returns>true if the camera specified is locked by another user</returns>
        public bool IsCameraLockedByAnotherUser(Guid cameraId, List<ILockingUserInfo> lockingUsersInfos)
        {
            var cameraLockingUsers = this.GetCameraLockingUserInfo(cameraId);

            // The comparison is by order and element equality, so the same users listed in another
            // order count as another user.
            return (!cameraLockingUsers.IsNullOrEmpty()) && (!cameraLockingUsers.SequenceEqual(lockingUsersInfos));
        }

        /// <summary>
        /// Checks if the camera is locked by a federated user
        /// </summary>
        /// <param name="cameraId">id of the camera that we want to check the lock</param>
        /// <returns>true if camera is locked by a federated user</returns>
        public bool IsCameraLockedByFederatedUser(Guid cameraId)
        {
            var camera = GetCamera(cameraId);

            if (camera == null)
            {
                return false;
            }

            // FederationUserId must be set; both ids being Guid.Empty does not count as a
            // federated lock.
            return (camera.FederationUserId != Guid.Empty) && (camera.FederationUserId == camera.LockingUserId);
        }

        /// <summary>
        /// Check if the audit log are enabled given PTZ command
        /// </summary>
        /// <param name="ptzCommands">Ptz Commands</param>
        /// <returns>Returns True if Ptz Commands are enabled</returns>
        public bool IsEnabledAuditLog(Guid ptzCommands)
        {
            return m_ptzProxy.IsEnabledAuditLog(ptzCommands);
        }

        /// <summary>
        /// Whether the camera is locked or not
        /// </summary>
        /// <param name="cameraId">id of the camera</param>
        /// <returns>true if locked</returns>
        public bool IsLocked(Guid cameraId)
        {
            // Any lock state other than its zero value counts as locked.
            return (GetLockState(cameraId) != 0);
        }

        /// <summary>
        /// Check if privilege is granted
        /// </summary>
        /// <param name="privilege">id of the privilege to check</param>
        /// <param name="privilegedEntityId">id of the privileged entity</param>
        /// <param name="entityId">id of the entity on which we want to check the privilege</param>
        /// <returns>true if privilege granted</returns>
        public bool IsPrivilegeGranted(Privilege privilege, Guid privilegedEntityId, Guid entityId)
        {
            const bool defaultResult = false;

            var user = GetUser(privilegedEntityId);

            if (user == null)
            {
                return defaultResult;
            }

            Dictionary<Guid, bool> userGrantedEntities;

            // Answers are cached per user as privilege, then entity, then granted; both grants and
            // denials are cached.
            if (!user.Privileges.TryGetValue((Guid)privilege, out userGrantedEntities))
            {
                userGrantedEntities = new Dictionary<Guid, bool>();
                // The cache lives on the cached user object, so it is cleared only when that user
                // is replaced, removed or the user cache is flushed.
                user.Privileges.Add((Guid)privilege, userGrantedEntities);
            }

            bool grantedResult;

            if (!userGrantedEntities.TryGetValue(entityId, out grantedResult))
            {
                // The proxy is asked once per user, privilege and entity; later changes are seen
                // only after the user entry is refreshed.
                grantedResult = m_ptzProxy.GetIsPrivilegeGranted((Guid)privilege, privilegedEntityId, entityId);
                userGrantedEntities.Add(entityId, grantedResult);
            }

            return grantedResult;
        }

        /// <summary>
        /// Check if the application is online
        /// </summary>
        /// <returns>Returns True if the proxy is online</returns>
        public bool IsProxyOnline()
        {
            return m_proxyOnline;
        }

        /// <summary>
        /// Sends the routable to the proxy
        /// </summary>
        /// <param name="routable">The routable that we want to send</param>
        public void SendRoutable(Routable routable)
        {
            m_ptzProxy.SendRoutable(routable);
        }

        /// <summary>
        /// Sets the timeup for the camera specified
        /// </summary>
        /// <param name="cameraId">id of the camera</param>
        /// <param name="timeUp">timeup</param>
        public void SetCameraTimeUp(Guid cameraId, DateTime timeUp)
        {
            var camera = GetCamera(cameraId);

            if (camera == null)
            {
                return;
            }

            // Only a real change marks the camera as edited, so unchanged calls cause no proxy
            // update.
            if (camera.PtzLockTimeUp != timeUp)
            {
                camera.PtzLockTimeUp = timeUp;

                // m_editedCameras is used here without a lock, so these setters and
                // ReleaseProxyUpdates have to run on one thread at a time.
                if (!m_editedCameras.ContainsKey(camera.Id))
                {
                    m_editedCameras.Add(camera.Id, camera);
                }
            }
        }

        /// <summary>
        /// Sets the lock and user and app id of the camera
        /// </summary>
        /// <param name="cameraId">id of the camera</param>
        /// <param name="lockState">camera locks state</param>
        /// <param name="userId">locking user id</param>
        /// <param name="userAppId">locking user app id</param>
        public void UpdateCameraLockState(Guid cameraId, PtzLockState lockState, Guid userId, Guid userAppId)
        {
            var camera = GetCamera(cameraId);

            if (camera == null)
            {
                return;
            }

            // The camera object in the cache is changed in place; readers see the new values at
            // once, before the proxy is told.
            if (camera.LockState != lockState || camera.LockingUserId != userId || camera.LockingUserAppId != userAppId)
            {
                camera.LockState = lockState;
                camera.LockingUserId = userId;
                camera.LockingUserAppId = userAppId;

                if (!m_editedCameras.ContainsKey(camera.Id))
                {
                    m_editedCameras.Add(camera.Id, camera);
                }
            }
        }

        /// <summary>
        /// Update the PtzLockInformation for a given camera id
        /// </summary>
        /// <param name="cameraId">Camera id for which we want to update the information</param>
        /// <param name="lockState">camera locks state</param>
        /// <param name="userInfos">Camera information for multiple locking</param>
        /// <param name="applicationId">Locking application Id</param>
        public void UpdateCameraLockState(Guid cameraId, PtzLockState lockState, List<ILockingUserInfo> userInfos, Guid applicationId)
        {
            var camera = GetCamera(cameraId);

            if (camera == null)
            {
                return;
            }

            // no null or empty list of userInfos
            if (!userInfos.IsNullOrEmpty())
            {
                // A change only to later entries of userInfos, with the same first user, state and
                // app, is not recorded.
                if ((camera.LockState != lockState) ||
                    (camera.LockingUserId != userInfos.First().UserId) ||
                    (camera.LockingUserAppId != applicationId))
                {
                    camera.LockState = lockState;
                    camera.LockingUserId = userInfos.First().UserId;
                    camera.LockingUserAppId = applicationId;
                    camera.LockingUserMultilevelInfo = userInfos;

                    if (!m_editedCameras.ContainsKey(camera.Id))
                    {
                        m_editedCameras.Add(camera.Id, camera);
                    }
                }
            }
            else
            {
                // userInfos null or empty so lock state should be unlock
                if ((camera.LockState != lockState) ||
                    (camera.LockingUserAppId != applicationId))
                {
                    camera.LockState = lockState;
                    camera.LockingUserId = Guid.Empty;
                    camera.LockingUserAppId = Guid.Empty;
                    camera.LockingUserMultilevelInfo = new List<ILockingUserInfo>();

                    if (!m_editedCameras.ContainsKey(camera.Id))
                    {
                        m_editedCameras.Add(camera.Id, camera);
                    }
                }
            }
        }

        /// <summary>
        /// Checks if a user exists
        /// </summary>
        /// <param name="userId">id of the user</param>
        /// <returns>user exists status</returns>
        public bool UserExists(Guid userId)
        {
            return (GetUser(userId) != null);
        }

        /// <summary>
        /// Updates Proxy that camera with the last state
        /// </summary>
        internal void ReleaseProxyUpdates()
        {
            // The count is read without a lock; see the note in SetCameraTimeUp.
            if (m_editedCameras.Count > 0)
            {
                var startTask = false;

                lock (m_pendingUpdatesLock)
                {
                    // A task is started only when the queue was empty; if it was not, a task is
                    // already running or pending and will take the new snapshots as well.
                    startTask = m_pendingUpdates.Count == 0;

                    foreach (var camera in m_editedCameras)
                    {
                        // A copy is queued so that later local edits cannot change what the
                        // background task sends.
                        m_pendingUpdates[camera.Key] = new ProxyBufferCamera(camera.Value);

                    }

                    m_editedCameras.Clear();
                }

                if (startTask)
                {
                    TaskEx.FireAndForget(Task.Run(() =>
                    {
                        try
                        {
                            List<ProxyBufferCamera> toupdate = null;
                            lock (m_pendingUpdatesLock)
                            {
                                // The queue is taken and emptied in one step, so snapshots added
                                // afterwards either reach this batch or start a new task.
                                toupdate = m_pendingUpdates.Values.ToList();

                                m_pendingUpdates.Clear();
                            }

                            if (toupdate.Count > 0)
                            {
                                // If this call fails the batch is dropped with nothing logged;
                                // those cameras are not sent again until they are edited again.
                                m_ptzProxy.UpdateCameras(toupdate);
                            }
                        }
                        catch (Exception)
                        {
                            //Exception could be generated if we cannot connect to the proxy for example.
                            //We do not want the application to crash because of this exception
                        }
                    }));
                }
            }
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Logs the list of cameras in PtzManagement
        /// </summary>
        /// <returns>List of indented cameras, if any</returns>
        [UserCommand("PtzManagement")]
        [DebugMethod(Description = "Display Ptz Entities From Proxy Buffer")]
        string DisplayPtzProxyBuffer()
        {
            var strBuilder = new StringBuilder();

            lock (m_cameras)
            {
                strBuilder.AppendLine("Cameras:");
                foreach (var cam in m_cameras)
                {
                    strBuilder.Append(cam.ToString().Indent(1));
                }
            }

            lock (m_users)
            {
                strBuilder.AppendLine("Users:");
                foreach (var user in m_users)
                {
                    strBuilder.Append(user.ToString().Indent(1));
                }
            }

            return strBuilder.ToString();
        }


        /// <summary>
        /// Logs the list of cameras and the corresponding userLocking in the buffer
        /// </summary>
        /// <returns>String indicated all the cameras information in the Ptz Buffer</returns>
        [UserCommand("PtzManagement")]
        [DebugMethod(Description = "Display the locking user lists")]
        string DisplayPtzUserLocking()
        {
            var strBuilder = new StringBuilder();

            lock (m_cameras)
            {
                strBuilder.AppendLine("Cameras with locking user:");
                foreach (var cam in m_cameras)
                {
                    var lockingUserInfo = cam.LockingUserMultilevelInfo;

                    if (!lockingUserInfo.IsNullOrEmpty())
                    {
                        if (lockingUserInfo.Count == 1)
                        {
                            // The same priority rewrite as GetCameraLockingUserInfo;
                            // GetUserPriority takes the user lock while the camera lock is held.
                            if (lockingUserInfo.Any(x => x.RemoteSystemId == string.Empty))
                            {
                                var userId = lockingUserInfo.First().UserId;
                                var userPriority = this.GetUserPriority(userId);

                                lockingUserInfo = new List<ILockingUserInfo>((new LockingUserInfo()
                                {
                                    UserId = userId,
                                    UserLevel = userPriority
                                }).ObjectToList());
                            }
                        }

                        strBuilder.AppendLine($"-Camera {cam.Id}:");
                        foreach (var tmp in lockingUserInfo)
                        {
                            strBuilder.Append(tmp.ToString().Indent(1));
                        }
                    }
                }
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Gets an Entity Ptz Config
        /// </summary>
        /// <param name="cameraId">id of the Ptz Config</param>
        /// <returns>ProxyBufferCamera object</returns>
        private ProxyBufferCamera GetCamera(Guid cameraId)
        {
            lock (m_cameras)
            {
                // The cache is checked first; on a miss the proxy call runs under the lock, so a
                // slow proxy blocks every camera lookup.
                var ptzConfig = m_cameras.FirstOrDefault(cam => cam.Id == cameraId);

                if (ptzConfig != null)
                {
                    return ptzConfig;
                }

                ptzConfig = m_ptzProxy.GetCamera(cameraId);
                if (ptzConfig != null)
                {
                    // Only found cameras are cached; an unknown id calls the proxy every time.
                    m_cameras.Add(ptzConfig);
                }

                return ptzConfig;
            }
        }

        /// <summary>
        /// Gets an Entity User
        /// </summary>
        /// <param name="userId">id of the user</param>
        /// <returns>ProxyBufferUser object</returns>
        private ProxyBufferUser GetUser(Guid userId)
        {
            lock (m_users)
            {
                // Same look-aside pattern as GetCamera, under the user lock.
                var user = m_users.FirstOrDefault(u => u.Id == userId);

                if (user != null)
                {
                    return user;
                }

                user = m_ptzProxy.GetUser(userId);

                if (user != null)
                {
                    m_users.Add(user);
                }

                return user;
            }
        }

        #endregion Private Methods
    }
}
