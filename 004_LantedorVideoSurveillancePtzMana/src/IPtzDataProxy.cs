/*
 * Declares the contract through which PTZ management reads camera, encoder, user and application
 * data by Guid, checks privileges and audit-log settings, and sends routables. It also reports
 * connection loss, reconnection and entity changes or removals through events. Implementations
 * must also be disposable.
 */
using Lantedor.VideoSurveillance.Routables;
using System;
using System.Collections.Generic;
namespace Lantedor.VideoSurveillance.PtzManagement
{
    /// <summary>
    /// Each change event gets its own typed argument class, while removal of cameras, users and
    /// encoders shares the single EntityDeletedEventHandler signature.
    /// </summary>
    public delegate void CameraChangedEventHandler(object sender, CameraChangedEventArgs e);
    public delegate void UserChangedEventHandler(object sender, UserChangedEventArgs e);
    public delegate void EncoderChangedEventHandler(object sender, EncoderChangedEventArgs e);
    public delegate void EntityDeletedEventHandler(object sender, EntityDeletedEventArgs e);
    public interface IPtzDataProxy : IDisposable
    {
        event EventHandler ConnectionLost;
        event EventHandler ConnectionEstablished;
        event CameraChangedEventHandler CameraChanged;
        event UserChangedEventHandler UserChanged;
        event EncoderChangedEventHandler EncoderChanged;
        event EntityDeletedEventHandler CameraRemoved;
        event EntityDeletedEventHandler UserRemoved;
        event EntityDeletedEventHandler EncoderRemoved;
        /// <summary>
        /// Uses plain EventHandler, so unlike UserChanged it carries no per-user arguments, only
        /// the signal that users changed.
        /// </summary>
        event EventHandler AllUserChanged;
        ProxyBufferCamera GetCamera(Guid cameraGuid);
        ProxyBufferVideoEncoderDevice GetVideoEncoderDevice(Guid videoEncoderDevice);
        ProxyBufferUser GetUser(Guid userGuid);
        ProxyBufferApplicationInfo GetApplicationInfo(Guid applicationId);
        bool GetIsPrivilegeGranted(Guid privilege, Guid privilegedEntityId, Guid entityId);
        bool IsEnabledAuditLog(Guid ptzCommands);
        /// <summary>
        /// Takes a routable from the Lantedor.Synergis.Routables namespace, not the
        /// Lantedor.VideoSurveillance.Routables one imported at the top, so the full name keeps the
        /// two apart.
        /// </summary>
        void SendRoutable(Lantedor.Synergis.Routables.Routable e);
        void UpdateCameras(IEnumerable<ProxyBufferCamera> cameras);

        string GetDescriptionHelper(List<DescriptionParameter> parameters, int template);
    }
}
