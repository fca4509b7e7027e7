/*
 * Drives pan-tilt-zoom for one Omnicast camera through a proxy wrapper and republishes the
 * camera's reported positions as absolute coordinates. Initialize parses the URL into camera and
 * connection details, obtains a wrapper registered to this instance, and either subscribes at once
 * or starts an asynchronous logon whose success handler subscribes. Subscribing looks up the
 * camera's PTZ motor and starts a position feed that OnGetPtzPositionReceived turns into
 * CoordinatesReceived events. Initialize, ControlPtz and disposal all queue their proxy work on
 * the message pump rather than calling the proxy directly.
 */
namespace Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents
{
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Media.CustomEventArgs;
    using Lantedor.Media.Enums;
    using Lantedor.Media.Extensions.Omnicast.ActiveX;
    using Lantedor.Omnicast.Sdk.Events;
    using Lantedor.Omnicast.Sdk.GxEvents;
    using Lantedor.ServiceModel.Publishing;
    using Lantedor.Synergis.Common.Enumerations;
    using System;

    /// <summary>
    /// Implementation of IOmnicastPtzManager
    /// </summary>
    public class OmnicastPtzManager : LantedorService, IOmnicastPtzManager
    {
        #region Fields

        /// <summary>
        /// Parsed from the URL given to Initialize; its CameraGuid addresses both PTZ commands and
        /// the entity lookup.
        /// </summary>
        private OmnicastUrlInformation m_omnicastUrlInfo;
        /// <summary>
        /// Null until Initialize's queued work runs and again after release; obtained with this
        /// instance as owner and handed back through Release(this) rather than disposed.
        /// </summary>
        private GxProxyWrapper m_proxyWrapper;

        #endregion

        /// <summary>
        /// Return PtzGuid
        /// </summary>
        protected Guid PtzGuid { get; set; }

        /// <summary>
        /// Raised when a PTZ coordinates arrived
        /// </summary>
        public event EventHandler<PtzCoordinatesEventArgs> CoordinatesReceived;

        /// <summary>
        /// Release resources
        /// </summary>
        protected override void OnDispose()
        {
            // To release the proxy with the logoff
            MessagePump.Instance.SafeBeginInvoke(() => ReleaseProxy(m_proxyWrapper));
        }

        /// <summary>
        /// On GetPtzPositionReceived
        /// </summary>
        private void OnGetPtzPositionReceived(object sender, GetPtzPositionReceivedEventArgs e)
        {
            // Pan, tilt and zoom are passed on as absolute coordinates; the other identifiers are
            // left empty (new Guid() is also Guid.Empty) and the remaining argument is null.
            CoordinatesReceived?.Invoke(this, new PtzCoordinatesEventArgs(new Lantedor.VideoSurveillance.StreamProvider.Ptz.PtzCoordinates(
                 VideoSurveillance.StreamProvider.Ptz.PtzCoordinatesType.AbsoluteCoordinates, e.PanPosition, e.TiltPosition, e.ZoomPosition, Guid.Empty, Guid.Empty, null, new Guid())));
        }

        /// <summary>
        /// ControlPtz
        /// </summary>
        public void ControlPtz(PtzCommandType commandType, int arg1, int arg2)
        {
            // The command is queued on the message pump, so it runs after this method returns,
            // using the arguments captured by the lambda.
            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                ServiceLogger.TraceInformation("ControlPtz(CommandType = {0}, arg1 = {1}, arg2 = {2})", commandType, arg1, arg2);
                // Proxy calls are serialized on the wrapper's lock. A null proxy turns the command
                // into a no-op.
                lock (m_proxyWrapper.SynchRoot)
                {
                    if (m_proxyWrapper.Proxy != null)
                    {
                        m_proxyWrapper.Proxy.ControlPTZ(m_omnicastUrlInfo.CameraGuid, commandType, arg1, arg2);
                    }
                }
            });
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize(string ptzUrl, ReceivingMode receivingMode, string friendlyName)
        {
            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                m_omnicastUrlInfo = OmnicastUrlInformation.Parse(ptzUrl);
                // PhysicalAddress.None is passed as the hardware address, and this instance is
                // passed as owner, matching the Release(this) call in ReleaseProxy.
                m_proxyWrapper = GxControlsSupplier.Instance.GetProxy(m_omnicastUrlInfo.Version, m_omnicastUrlInfo.Directory, m_omnicastUrlInfo.Username, m_omnicastUrlInfo.Password, System.Net.NetworkInformation.PhysicalAddress.None, this);

                // These handlers stay attached when the proxy is already logged on; only a later
                // logon outcome detaches them.
                m_proxyWrapper.ProxyLoggedOn += OnProxyLoggedOn;
                m_proxyWrapper.ProxyLogOnFailed += OnProxyLogOnFailed;
                // If the proxy is already logged on, LoggedOn will not fire, so subscribing
                // happens here instead.
                if (m_proxyWrapper.Proxy.IsLoggedOn)
                {
                    SubscribePtzPosition();
                }
                else
                {
                    m_proxyWrapper.LogOnAsynch();
                }
            });
        }

        private void OnProxyLoggedOn(object sender, EventArgs e)
        {
            // Both handlers detach on the first outcome, so subscribing happens at most once per
            // logon.
            m_proxyWrapper.ProxyLogOnFailed -= OnProxyLogOnFailed;
            m_proxyWrapper.ProxyLoggedOn -= OnProxyLoggedOn;
            SubscribePtzPosition();
        }

        private void SubscribePtzPosition()
        {
            // The entity is disposed as soon as its motor GUID is read; only that GUID is kept, in
            // PtzGuid.
            using (var cameraEntity = m_proxyWrapper.Proxy.GetEntity(m_omnicastUrlInfo.CameraGuid))
            {
                PtzGuid = cameraEntity.PTZMotorGuid;
            }

            // A camera with no PTZ motor reports no positions.
            if (PtzGuid != Guid.Empty)
            {
                m_proxyWrapper.Proxy.GetPtzPositionReceived += OnGetPtzPositionReceived;
                m_proxyWrapper.Proxy.StartReceivingDataFromPTZ(PtzGuid);
            }
        }

        /// <summary>
        /// A failed logon only detaches the handlers: no retry is made and no position feed is
        /// started.
        /// </summary>
        private void OnProxyLogOnFailed(object sender, ErrorEventArgs e)
        {
            m_proxyWrapper.ProxyLogOnFailed -= OnProxyLogOnFailed;
            m_proxyWrapper.ProxyLoggedOn -= OnProxyLoggedOn;
        }

        private void ReleaseProxy(GxProxyWrapper proxyWrapper)
        {
            // OnDispose reads the field when its queued lambda runs, so null here means no wrapper
            // was obtained or it was already released.
            if (proxyWrapper == null)
            {
                return;
            }

            // The parameter only gates the call; the queued work checks the field again, so a
            // wrapper already released and nulled is skipped.
            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                if (m_proxyWrapper != null)
                {
                    // The feed is stopped with the motor GUID saved at subscription, before the
                    // handler is removed and the wrapper is released.
                    m_proxyWrapper.Proxy.StopReceivingDataFromPTZ(PtzGuid);
                    m_proxyWrapper.Proxy.GetPtzPositionReceived -= OnGetPtzPositionReceived;
                    m_proxyWrapper.Release(this);
                    // Clearing the field makes any later release a no-op.
                    m_proxyWrapper = null;
                }
            });
        }
    }
}
