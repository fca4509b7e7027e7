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

        public bool IsCreated { get; private set; }
        public bool IsLoggedOn { get; private set; }
        public bool IsFailOverEnabled { get; private set; }
        public PhysicalAddress NetworkBinding { get; private set; }
        public string RegistryPersistence { get; set; }
        public string Directory { get; private set; }
        public List<Tuple<Guid, string>> Bookmarks { get; } = new List<Tuple<Guid, string>>();
        /// <summary>PTZ commands sent, in order (stand-in record): camera, command, arguments.</summary>
        public List<Tuple<Guid, Enum, int, int>> PtzCommands { get; } = new List<Tuple<Guid, Enum, int, int>>();

        public void CreateInstance()
        {
            IsCreated = true;
        }

        public void Destroy()
        {
            LogOff();
            IsCreated = false;
        }

        public void Dispose()
        {
            IsCreated = false;
        }

        public void GetLastError(ref string lastError)
        {
            lastError = m_lastError;
        }

        public void SetNetworkInfo(PhysicalAddress networkAdapterBinding)
        {
            NetworkBinding = networkAdapterBinding;
        }

        public void EnableFOS(bool enable, bool forceReconnection)
        {
            IsFailOverEnabled = enable;
        }

        public void AddBookmark(Guid source, string text, bool isProtected)
        {
            Bookmarks.Add(Tuple.Create(source, text));
        }

        public void LogOn(string directory, string username, string password, bool supervisor)
        {
            Directory = directory;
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
            PtzCommands.Add(Tuple.Create(cameraGuid, command, arg1, arg2));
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
