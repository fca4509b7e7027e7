// Stub (maker's library): the process's service host and its one portal.
namespace Lantedor.ServiceModel.Publishing.Core
{
    public static class GlobalServiceHost
    {
        private static readonly ServicePortal s_servicePortal = new ServicePortal();

        public static IServicePortal ServicePortal
        {
            get { return s_servicePortal; }
        }
    }
}
