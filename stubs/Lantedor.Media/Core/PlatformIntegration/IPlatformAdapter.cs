// Stub (maker's library): the platform services a PTZ engine may be handed.
namespace Lantedor.Media.Core.PlatformIntegration
{
    public interface IPlatformAdapter
    {
    }
}
