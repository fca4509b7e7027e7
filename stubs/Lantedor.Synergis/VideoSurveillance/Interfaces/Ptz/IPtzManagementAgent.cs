// Stub (maker's library): what the host asks of a PTZ management agent.
namespace Lantedor.VideoSurveillance.Interfaces.Ptz
{
    public interface IPtzManagementAgent
    {
        PtzManagementCommandStatus ValidatePtzCommand(IPtzCommand ptzCommand);
    }
}
