/*
 * Forwards PTZ commands to a manager obtained from ExternalOmnicastControlsFactory and relays the
 * coordinates that manager reports. The engine listens for service-domain loss for its whole life.
 * Initialize stores the URL, receiving mode and friendly name, so a lost service can be replaced
 * by a fresh manager built from the same values. Failures while initializing, controlling or
 * cleaning up are logged instead of thrown, and Dispose raises UnhandledException for any error it
 * hits.
 */
using System;
using Lantedor.Diagnostics.Logging;
using Lantedor.Media;
using Lantedor.Media.Core.PlatformIntegration;
using Lantedor.Media.CustomEventArgs;
using Lantedor.Media.Engines.PtzCoordinatesManager;
using Lantedor.Media.Enums;
using Lantedor.Media.Ptz;
using Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents;
using Lantedor.Media.Video;
using Lantedor.ServiceModel;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.VideoSurveillance.StreamProvider.Ptz;

namespace Lantedor.Media.Extensions.Omnicast.Engine
{
    internal class OmnicastPtzCoordinatesManagerEngine : IPtzCoordinatesManagerEngine
    {
        #region Fields
        private ReceivingMode m_currentReceivingMode;
        private string m_currentServiceId;
        private string m_currentUrl;
        private string m_friendlyName;
        private bool m_isDisposed;
        private IOmnicastPtzManager m_ptzManager;
        #endregion

        #region Constructors
        public OmnicastPtzCoordinatesManagerEngine()
        {
            Logger = GlobalLogManager.CreateInstanceLogger(this);
            // Unsubscribed only in Dispose, so service loss is handled even before Initialize is
            // called.
            ExternalOmnicastControlsFactory.CurrentServiceDomainLost += OnServiceLost;
        }
        #endregion

        #region Properties
        public ErrorDetails ErrorDetails { get; private set; }

        public TimeSpan PollingInterval
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public ReceivingMode ReceivingMode
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }
        protected Guid PtzGuid { get; set; }

        private ILogger Logger { get; }
        #endregion

        #region Public methods

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Events

        /// <summary>
        /// Event triggered when the device answers with the current coordinates of the camera
        /// </summary>
        public event EventHandler<PtzCoordinatesEventArgs> CoordinatesReceived;

        private void OnGetPtzPositionReceived(object sender, PtzCoordinatesEventArgs ptzCoordinatesEventArgs)
        {
            // Re-raised with this engine as sender, so subscribers see the engine rather than the
            // manager instance.
            CoordinatesReceived?.Invoke(this, ptzCoordinatesEventArgs);
        }

        private void OnServiceLost(object sender, EventArgs e)
        {
            Logger.TraceWarning("The external service was lost. Reinitializing a new PTZ manager.");
            CleanPtzManager();
            // The camera guid and platform adapter are not stored; Initialize does not use them,
            // so Guid.Empty and null are passed.
            Initialize(Guid.Empty, m_currentUrl, m_currentReceivingMode, m_friendlyName, null);
        }

        /// <summary>
        /// Occurs when the manager catches an unhandled exception
        /// </summary>
        public event UnhandledExceptionEventHandler UnhandledException;

        #endregion

        #region Methods
        public void BeginGetCoordinates()
        {
        }

        /// <inheritdoc/>
        public void ControlPtz(PtzCommandType commandType, int arg1, int arg2, string arg3)
        {
            // arg3 is dropped; every overload ends in the three-argument call.
            ControlPtz(commandType, arg1, arg2);
        }

        public void ControlPtz(PtzCommand ptzCommand)
        {
            ControlPtz(ptzCommand.CommandType, ptzCommand.Argument1, ptzCommand.Argument2);
        }

        public void ControlPtz(PtzCommandType commandType, int arg1, int arg2)
        {
            try
            {
                // Any exception, including the one raised when no manager has been set, is logged
                // as a warning and not rethrown.
                m_ptzManager.ControlPtz(commandType, arg1, arg2);
            }
            catch (Exception e)
            {
                Logger.TraceWarning(e, "An error occurred while trying to control PTZ.");
            }
        }

        public void Initialize(Guid cameraGuid, string ptzUrl, ReceivingMode receivingMode, string friendlyName, IPlatformAdapter platformAdapter)
        {
            // Releases the previous manager's service before a new one is requested.
            CleanPtzManager();
            // Stored before the try block so a service loss can retry with these values even when
            // this attempt fails.
            m_currentUrl = ptzUrl;
            m_currentReceivingMode = receivingMode;
            m_friendlyName = friendlyName;
            try
            {
                m_ptzManager = ExternalOmnicastControlsFactory.GetOmnicastPtzManager(out m_currentServiceId);
                // If Initialize below throws, the manager and this subscription stay in place
                // until the next cleanup releases them.
                m_ptzManager.CoordinatesReceived += OnGetPtzPositionReceived;
                m_ptzManager.Initialize(ptzUrl, receivingMode, friendlyName);
            }
            catch (Exception e)
            {
                Logger.TraceError(e, "An error occurred while trying to initialize the PTZ manager.");
            }
        }

        public void Initialize(Guid cameraGuid, string ptzUrl, ReceivingMode receivingMode, TimeSpan interval, string friendlyName, IPlatformAdapter platformAdapter)
        {
            // The interval argument is not passed on.
            Initialize(
                cameraGuid: cameraGuid,
                ptzUrl: ptzUrl,
                receivingMode: receivingMode,
                friendlyName: friendlyName,
                platformAdapter: platformAdapter);
        }
        #region Private methods
        private void CleanPtzManager()
        {
            if (m_ptzManager != null)
            {
                try
                {
                    // If ReleaseService throws, the error is logged and the manager reference and
                    // its subscription are kept.
                    ExternalOmnicastControlsFactory.ReleaseService(m_currentServiceId); 
                    m_ptzManager.CoordinatesReceived -= OnGetPtzPositionReceived;
                    m_ptzManager = null;
                }
                catch (Exception e)
                {
                    Logger.TraceError(e,"An error occurred while trying to clean up the PTZ manager.");
                }
            }
        }
        private void Dispose(bool disposing)
        {
            try
            {
                if (!m_isDisposed)
                {
                    if (disposing)
                    {
                        Logger.Dispose();
                        ExternalOmnicastControlsFactory.CurrentServiceDomainLost -= OnServiceLost;
                        CleanPtzManager();
                    }

                    // Reached only when cleanup did not throw, so a failed Dispose leaves the flag
                    // unset and a later call tries again.
                    m_isDisposed = true;
                }
            }
            catch (Exception ex)
            {
                // Passing false tells handlers that the runtime is not terminating.
                InvokeUnhandledException(new UnhandledExceptionEventArgs(ex, false));
            }
        }
        #endregion
        /// <summary>
        /// Throw a new unhandled exception event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        private void InvokeUnhandledException(UnhandledExceptionEventArgs e)
        {
            // The cast holds for the only caller here, which always wraps an Exception.
            Logger.TraceError((Exception)e.ExceptionObject, "An unhandled exception occurred in the OmnicastPtzCoordinatesManager.");
            UnhandledException?.Invoke(this, e);
        }
        #endregion
    }
}
