// Stub (maker's library): the process-wide service host (in process) and its portal.
namespace Lantedor.ServiceModel.Publishing.Core
{
    public static class GlobalServiceHost
    {
        private static readonly object s_lock = new object();

        public static ServiceHost ServiceHost { get; private set; }

        public static IServicePortal ServicePortal
        {
            get
            {
                EnsureServiceHostIsSet();
                return ServiceHost.DefaultServicePortal;
            }
        }

        public static void EnsureServiceHostIsSet()
        {
            lock (s_lock)
            {
                if (ServiceHost == null)
                {
                    ServiceHost = new ServiceHost();
                }
            }
        }
    }
}
