// Stub (maker's library): the outcome of validating a PTZ command.
namespace Lantedor.VideoSurveillance.Interfaces.Ptz
{
    public enum PtzManagementCommandStatus
    {
        Success,
        CameraNotFound,
        UserNotFound,
        UserDoesNotHavePrivilege,
        OverridableExplicitLock,
        NonOverridableExplicitLock,
        ProxyOfflineAndEntityNotInCache,
        UserIsNull
    }
}
