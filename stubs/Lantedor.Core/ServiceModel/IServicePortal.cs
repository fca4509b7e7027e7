// Stub (maker's library): the portal through which services are published and reached (ServicePortal, in process).
namespace Lantedor.ServiceModel
{
    public interface IServicePortal
    {
        T CreateServiceProxy<T>(string uri) where T : class;
    }
}
