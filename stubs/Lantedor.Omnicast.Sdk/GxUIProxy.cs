// Stand-in (device): the vendor SDK's UI proxy control: the logged-on session with the directory
// (GxDirectoryStandIn), entities, bookmarks and PTZ commands.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Lantedor.Omnicast.Sdk.Events;
using Lantedor.Omnicast.Sdk.GxEvents;
using Lantedor.Omnicast.Sdk.Interfaces;
using Lantedor.Omnicast.Sdk.Types;

namespace Lantedor.Omnicast.Sdk
{
    public class GxUIProxy : IDisposable
    {
        private readonly HashSet<Guid> m_ptzFeeds = new HashSet<Guid>();
        private string m_lastError = string.Empty;

        public event EventHandler<GetPtzPositionReceivedEventArgs> GetPtzPositionReceived;
        public event EventHandler LoggedOff;
        public event EventHandler LoggedOn;
        public event EventHandler<ErrorEventArgs> LogOnFailed;

        public bool IsLoggedOn { get; private set; }
        public string RegistryPersistence { get; set; }

        public void CreateInstance()
        {
        }

        public void Destroy()
        {
            LogOff();
        }

        public void Dispose()
        {
        }

        public void GetLastError(ref string lastError)
        {
            lastError = m_lastError;
        }

        /// <summary>The network card to use; one card here.</summary>
        public void SetNetworkInfo(PhysicalAddress networkAdapterBinding)
        {
        }

        /// <summary>Fail-over between directories; one directory here.</summary>
        public void EnableFOS(bool enable, bool forceReconnection)
        {
        }

        /// <summary>A bookmark in the engineering log; no log here.</summary>
        public void AddBookmark(Guid source, string text, bool isProtected)
        {
        }

        public void LogOn(string directory, string username, string password, bool supervisor)
        {
            if (GxDirectoryStandIn.CheckUser(directory, username, password))
            {
                IsLoggedOn = true;
                LoggedOn?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                m_lastError = "Log on refused by " + directory;
                LogOnFailed?.Invoke(this, new ErrorEventArgs(SdkErrors.LoginFailed, m_lastError));
            }
        }

        public void LogOff()
        {
            if (!IsLoggedOn)
                return;
            IsLoggedOn = false;
            LoggedOff?.Invoke(this, EventArgs.Empty);
        }

        public IGxEntity GetEntity(Guid guid)
        {
            return IsLoggedOn ? GxDirectoryStandIn.FindEntity(guid) : null;
        }

        public List<Guid> GetEntityList(GxEntityType entityType)
        {
            return IsLoggedOn ? GxDirectoryStandIn.EntityGuids() : new List<Guid>();
        }

        public void ControlPTZ(Guid cameraGuid, Enum command, int arg1, int arg2)
        {
            if (!IsLoggedOn)
                return;
            GxEntity camera = GxDirectoryStandIn.FindEntity(cameraGuid);
            if (camera != null && m_ptzFeeds.Contains(camera.PTZMotorGuid))
            {
                camera.Pan += arg1;
                camera.Tilt += arg2;
                GetPtzPositionReceived?.Invoke(this, new GetPtzPositionReceivedEventArgs(camera.Pan, camera.Tilt, camera.Zoom));
            }
        }

        public void StartReceivingDataFromPTZ(Guid ptzGuid)
        {
            m_ptzFeeds.Add(ptzGuid);
        }

        public void StopReceivingDataFromPTZ(Guid ptzGuid)
        {
            m_ptzFeeds.Remove(ptzGuid);
        }

        /// <summary>Guids whose PTZ position feed is on (stand-in record).</summary>
        public IEnumerable<Guid> PtzFeeds { get { return m_ptzFeeds; } }
    }
}
