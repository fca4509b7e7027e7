using System;
using System.Collections.Generic;
using System.Threading;
using Lantedor.Diagnostics;
using Lantedor.ServiceModel;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    /// <summary>
    /// Bridge with error handling to communicate with a PTZ Data Proxy
    /// </summary>
    public class PtzDataProxyBridge : IPtzDataProxy, IDisposable
    {
        #region Constants

        /// <summary>
        /// Milliseconds to wait before a reconnection attempt after a failure or a lost link. The
        /// timer fires once, with no recurring period.
        /// </summary>
        private const int ReconnectDelay = 5000;

        #endregion Constants

        #region Private Members

        private readonly ILogger m_logger;

        /// <summary>
        /// The reconnecting timer
        /// </summary>
        private readonly Timer m_reconnectTimer;

        /// <summary>
        /// The service portal.
        /// </summary>
        private readonly ServicePortal m_servicePortal;

        /// <summary>
        /// Once true, the bridge never rearms the reconnect timer again.
        /// </summary>
        private bool m_isDisposed;

        /// <summary>
        /// True if connected to the proxy. Setting to false triggers a reconnection start.
        /// </summary>
        private bool m_proxyConnected;

        /// <summary>
        /// The real PTZ data proxy
        /// </summary>
        private IPtzDataProxy m_realProxy;

        /// <summary>
        /// The service URI of real Proxy.
        /// </summary>
        private string m_realProxyServiceUri;

        #endregion Private Members

        #region IPtzDataProxy

        #region Properties

        /// <summary>
        /// Are we connected to the server
        /// </summary>
        public bool Connected => m_proxyConnected && m_realProxy != null;

        #endregion Properties

        #region Events

        /// <summary>
        /// Raised whenever all the users have changed.
        /// </summary>
        public event EventHandler AllUserChanged;

        ///<summary>
        /// Dispatcher that triggers the execution of a state transition to the affected camera.
        ///</summary>
        public event CameraChangedEventHandler CameraChanged;

        public event EntityDeletedEventHandler CameraRemoved;

        /// <summary>
        /// Raised whenever we connect to the server
        /// </summary>
        public event EventHandler ConnectionEstablished;

        /// <summary>
        /// Raised whenever we the proxy lose its connection
        /// </summary>
        public event EventHandler ConnectionLost;

        ///<summary>
        /// Dispatcher that triggers the execution of a state transition to the affected camera.
        ///</summary>
        public event EncoderChangedEventHandler EncoderChanged;

        public event EntityDeletedEventHandler EncoderRemoved;

        ///<summary>
        /// Dispatcher that triggers the execution of a state transition to the affected user.
        ///</summary>
        public event UserChangedEventHandler UserChanged;

        public event EntityDeletedEventHandler UserRemoved;


        #endregion Events

        #region Methods

        #region Public Methods

        /// <summary>
        /// Retrieves the application type and version.
        /// </summary>
        /// <param name="applicationId"></param>
        /// <returns></returns>
        public ProxyBufferApplicationInfo GetApplicationInfo(Guid applicationId)
        {
            if (Connected)
            {
                try
                {
                    return m_realProxy.GetApplicationInfo(applicationId);
                }
                catch (Exception e)
                {
                    m_logger.TraceWarning(e, "Unable to get application information.");
                }
            }

            return new ProxyBufferApplicationInfo(ApplicationType.Unknown, string.Empty, string.Empty);
        }

        /// <summary>
        /// Method to set the camera and the user cache. A temporary design so we can always manually refresh the cache if needed.
        /// Pc developpers assume/recommand queries to proxies to be buffered and very fast.
        /// </summary>
        /// <param name="cameraGuid"> ProxyBufferCamera object </param>
        /// <returns> ProxyBufferCamera object </returns>
        public ProxyBufferCamera GetCamera(Guid cameraGuid)
        {
            if (Connected)
            {
                try
                {
                    return m_realProxy.GetCamera(cameraGuid);
                }
                catch (Exception e)
                {
                    m_logger.TraceWarning(e, "Unable to get camera {0}", cameraGuid);
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieve description the text from helper.
        /// </summary>
        /// <param name="parameters">List of the different parameter to build the description text.</param>
        /// <param name="template">The string template to use to built the description text.</param>
        /// <returns>The description text built</returns>
        public string GetDescriptionHelper(List<DescriptionParameter> parameters, int template)
        {
            if (Connected)
            {
                try
                {
                    return m_realProxy.GetDescriptionHelper(parameters, template);
                }
                catch (Exception e)
                {
                    m_logger.TraceWarning(e, "Unable to get description helper.");
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Method to get if the privilege is grant in the cache.
        /// </summary>
        /// <param name="privilege"> Privilege's id </param>
        /// <param name="privilegedEntityId"> Privileged entity Id </param>
        /// <param name="entityId"> Entity Id</param>
        /// <returns> True if granted, false otherwise. </returns>
        public bool GetIsPrivilegeGranted(Guid privilege, Guid privilegedEntityId, Guid entityId)
        {
            if (Connected)
            {
                try
                {
                    return m_realProxy.GetIsPrivilegeGranted(privilege, privilegedEntityId, entityId);
                }
                catch (Exception e)
                {
                    m_logger.TraceWarning(e, "Unable to get privilege {0} for {1} on {2}", privilege, privilegedEntityId,
                        entityId);
                }
            }

            return false;
        }

        /// <summary>
        /// Method to retrieve the information stored about a user.
        /// </summary>
        /// <param name="userGuid"> User guid </param>
        /// <returns> ProxyBufferUser object </returns>
        public ProxyBufferUser GetUser(Guid userGuid)
        {
            if (Connected)
            {
                try
                {
                    return m_realProxy.GetUser(userGuid);
                }
                catch (Exception e)
                {
                    m_logger.TraceWarning(e, "Unable to get user {0}", userGuid);
                }
            }

            return null;
        }

        /// <summary>
        /// Method to retrieve the information stored about an encoder.
        /// </summary>
        /// <param name="videoEncoderDeviceGuid"> VideoEncoder guid </param>
        /// <returns> ProxyBufferVideoEncoderDevice object </returns>
        public ProxyBufferVideoEncoderDevice GetVideoEncoderDevice(Guid videoEncoderDeviceGuid)
        {
            if (Connected)
            {
                try
                {
                    return m_realProxy.GetVideoEncoderDevice(videoEncoderDeviceGuid);
                }
                catch (Exception e)
                {
                    m_logger.TraceWarning(e, "Unable to get encoder {0}", videoEncoderDeviceGuid);
                }
            }

            return null;
        }

        /// <summary>
        /// Verify if the filter tool is enabled for this PtzCommands
        /// </summary>
        /// <param name="ptzCommands"> PtzCommands objects </param>
        /// <returns></returns>
        public bool IsEnabledAuditLog(Guid ptzCommands)
        {
            if (Connected)
            {
                try
                {
                    return m_realProxy.IsEnabledAuditLog(ptzCommands);
                }
                catch (Exception e)
                {
                    m_logger.TraceWarning(e, "Unable to get IsEnabledAuditLog {0}", ptzCommands);
                }
            }

            return false;
        }

        /// <summary>
        /// Send routable for audiolog.
        /// </summary>
        /// <param name="e">The PtzAuditLog event data</param>
        public void SendRoutable(Routable e)
        {
            if (!Connected)
            {
                return;
            }

            try
            {
                m_realProxy.SendRoutable(e);
            }
            catch (Exception ex)
            {
                m_logger.TraceWarning(ex, "Unable to send routable.");
            }
        }

        /// <summary>
        /// Sets the PTZ proxy service URI.
        /// </summary>
        /// <param name="remotePtzDataProxyUri">The remote PTZ data proxy URI.</param>
        public void SetPtzProxyServiceUri(string remotePtzDataProxyUri)
        {
            // Changing the URI does not connect directly. It fires the timer at once, and
            // ConnectProxy runs on a thread-pool thread.
            m_logger.TraceInformation("SetPtzProxyServiceUri - changing URI from " + m_realProxyServiceUri + " to " +
                                    remotePtzDataProxyUri);
            m_realProxyServiceUri = remotePtzDataProxyUri;
            // A due time of 0 triggers an immediate attempt, even if already connected;
            // ConnectProxy then tears down the old proxy first.
            ChangeReconnectionTimer(0, Timeout.Infinite);
        }

        /// <summary>
        /// Updates the cameras cached.
        /// </summary>
        /// <param name="cameras">The cameras proxy buffer to update.</param>
        public void UpdateCameras(IEnumerable<ProxyBufferCamera> cameras)
        {
            if (!Connected)
            {
                return;
            }

            try
            {
                m_realProxy.UpdateCameras(cameras);
            }
            catch (Exception e)
            {
                m_logger.TraceWarning(e, "Unable to update cameras.");
            }
        }

        #endregion Public Methods

        #endregion Methods

        #endregion IPtzDataProxy

        #region Construction/Destruction

        /// <summary>
        /// Creates a new data proxy bridge
        /// </summary>
        /// <param name="servicePortal">The service portal.</param>
        public PtzDataProxyBridge(ServicePortal servicePortal)
        {
            m_servicePortal = servicePortal;
            // Created without a due time, so nothing connects until SetPtzProxyServiceUri arms the
            // timer.
            m_reconnectTimer = new Timer(ConnectProxy);
			m_logger = GlobalLogManager.CreateInstanceLogger(this);
            m_logger.Assert(servicePortal != null, "servicePortal!=null");
        }

        /// <summary>
        /// End properly
        /// </summary>
        public void Dispose()
        {
            //Will stop current transparent reconnection endless loop if any (doesn't work when DisconnectProxy called before 
            //and can cause exception to be thrown by m_reconnectTimer.Change for disposed timer).
            m_isDisposed = true;
            // Sets the flag before disconnecting, so that a lost-connection callback raised
            // meanwhile does not rearm the timer.
            DisconnectProxy();

            m_logger.Dispose();
            // The timer is disposed last. A callback that is already running may still call
            // Change; ChangeReconnectionTimer handles that by catching ObjectDisposedException.
            m_reconnectTimer.Dispose();
        }

        #endregion Construction/Destruction

        #region Private Methods/Callbacks

        ///<summary> 
        /// Forward the OnAllUserChanged event from the real PtzDataProxy
        ///</summary> 
        private void OnAllUserChanged(object sender, EventArgs e)
        {
            // Events coming from the real proxy with a null sender are raised with the bridge
            // itself as the sender.
            AllUserChanged.Raise(sender ?? this, e);
        }

        /// <summary>
        /// Called when we lost the connection to the service
        /// </summary>
        private void OnConnectionLostToService(object sender, EventArgs e)
        {
            m_logger.TraceWarning("Lost connection to " + m_realProxyServiceUri);
            // State is cleared before ConnectionLost is raised, so handlers see Connected as
            // false.
            m_proxyConnected = false;
            DisconnectProxy();
            if (ConnectionLost != null) ConnectionLost(this, EventArgs.Empty);
            if (!m_isDisposed) //If the proxy has been disposed do not create another timer as it will not be cleared.
            {
                // One reconnection attempt, 5 seconds later. On failure, ConnectProxy rearms the
                // timer, which gives an endless retry loop until it succeeds or the bridge is
                // disposed.
                ChangeReconnectionTimer(ReconnectDelay, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Forward the OnCameraChanged event from the real proxy
        /// </summary>
        private void OnProxyCameraChanged(object sender, CameraChangedEventArgs e)
        {
            CameraChanged?.Invoke(sender ?? this, e);
        }

        /// <summary>
        /// Forward the OnCameraRemoved from the real proxy
        /// </summary>
        private void OnProxyCameraRemoved(object sender, EntityDeletedEventArgs e)
        {
            CameraRemoved?.Invoke(sender ?? this, e);
        }

        /// <summary>
        /// Forward the OnEncoderChanged event from the real proxy
        /// </summary>
        private void OnProxyEncoderChanged(object sender, EncoderChangedEventArgs e)
        {
            EncoderChanged?.Invoke(sender ?? this, e);
        }

        /// <summary>
        /// Forward the OnEncoderRemoved from the real proxy
        /// </summary>
        private void OnProxyEncoderRemoved(object sender, EntityDeletedEventArgs e)
        {
            EncoderRemoved?.Invoke(sender ?? this, e);
        }

        /// <summary>
        /// Forward the OnUserChanged event from the real proxy
        /// </summary>
        private void OnProxyUserChanged(object sender, UserChangedEventArgs e)
        {
            UserChanged?.Invoke(sender ?? this, e);
        }

        /// <summary>
        /// Forward the OnUserRemoved from the real proxy
        /// </summary>
        private void OnProxyUserRemoved(object sender, EntityDeletedEventArgs e)
        {
            UserRemoved?.Invoke(sender ?? this, e);
        }

        #endregion Private Methods/Callbacks

        #region Private Methods

        /// <summary>
        /// Change the timer due and period time.
        /// </summary>
        /// <param name="dueTime">Delay to start the first trigger.</param>
        /// <param name="period">Recurring delay.</param>
        private void ChangeReconnectionTimer(int dueTime, int period)
        {
            // After disposal, requests to change the timer are ignored.
            if (!m_isDisposed)
            {
                try
                {
                    m_reconnectTimer.Change(dueTime, period);
                }
                catch (ObjectDisposedException)
                {
                    // The timer was disposed underneath this call, so the bridge is treated as
                    // disposed from then on.
                    m_isDisposed = true;
                }
            }
        }

        /// <summary>
        /// Disconncet from the proxy
        /// </summary>
        private void DisconnectProxy()
        {
            // Every handler is unhooked so the old proxy cannot keep raising events into this
            // bridge or keep it alive.
            if (m_realProxy != null)
            {
                m_logger.TraceInformation("Disconnecting proxy from " + m_realProxyServiceUri);
                m_realProxy.UserChanged -= OnProxyUserChanged;
                m_realProxy.CameraChanged -= OnProxyCameraChanged;
                m_realProxy.EncoderChanged -= OnProxyEncoderChanged;
                m_realProxy.UserRemoved -= OnProxyUserRemoved;
                m_realProxy.CameraRemoved -= OnProxyCameraRemoved;
                m_realProxy.EncoderRemoved -= OnProxyEncoderRemoved;
                m_realProxy.AllUserChanged -= OnAllUserChanged;
                ServiceProxy.UnsubscribeServiceLost(m_realProxy, OnConnectionLostToService);
            }

            m_realProxy = null;
            m_proxyConnected = false;
        }

        /// <summary>
        /// Connects the proxy.
        /// </summary>
        /// <param name="state">The state.</param>
        private void ConnectProxy(object state = null)
        {
            // The previous state is captured before cleanup. It decides below whether
            // ConnectionEstablished or ConnectionLost is raised.
            bool connected = Connected;

            try
            {
                if (connected)
                {
                    DisconnectProxy(); //Clean-up leftovers
                }

                m_logger.TraceInformation("Trying to connect to " + m_realProxyServiceUri);

                m_realProxy = m_servicePortal.CreateServiceProxy<IPtzDataProxy>(m_realProxyServiceUri);
               
                // The request timeout comes from AvailabilityTimeout. The default of 30 seconds is
                // passed as 30000 milliseconds.
                ServiceProxy.SetRequestTimeout(m_realProxy,(int) PtzConfigurationSection.Default.AvailabilityTimeout.TotalMilliseconds);
                
                //Register on channel lost
                ServiceProxy.SubscribeServiceLost(m_realProxy, OnConnectionLostToService);

                m_realProxy.UserChanged += OnProxyUserChanged;
                m_realProxy.CameraChanged += OnProxyCameraChanged;
                m_realProxy.EncoderChanged += OnProxyEncoderChanged;
                m_realProxy.UserRemoved += OnProxyUserRemoved;
                m_realProxy.CameraRemoved += OnProxyCameraRemoved;
                m_realProxy.EncoderRemoved += OnProxyEncoderRemoved;
                m_realProxy.AllUserChanged += OnAllUserChanged;
                // Set only after all handlers are attached, so Connected turns true only once
                // events can flow.
                m_proxyConnected = true;
                m_logger.TraceInformation("Successfully connected to " + m_realProxyServiceUri);
                // ConnectionEstablished is raised only on a change from disconnected to connected.
                // A reconnect over an existing link stays silent.
                if (!connected)
                {
                    //Useful if it was a transparent reconnection
                    ConnectionEstablished?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                m_logger.TraceWarning(e, "Unable to connect to remote PTZ proxy");
                // The timer is rearmed before the state is cleared. A failure at any step,
                // including handler wiring, schedules another attempt 5 seconds later.
                ChangeReconnectionTimer(ReconnectDelay, Timeout.Infinite);
                m_proxyConnected = false;
                m_realProxy = null;
                // ConnectionLost is raised only if the bridge was connected when this attempt
                // started.
                if (connected)
                {
                    //We were connected but the connection got disrupted during transparent reconnection
                    ConnectionLost?.Invoke(this, EventArgs.Empty);
                }
            }
        } 
        #endregion
    }
}
