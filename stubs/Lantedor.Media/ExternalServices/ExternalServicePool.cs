// Stand-in (host): the pool of services that the media host runs in service-host processes. Here the services
// live in one in-process service domain named after the pool: a request takes a held service that the
// predicate accepts (when the queue pools them) or creates a new one; a released service is kept or destroyed.
using System;
using System.Threading.Tasks;
using Lantedor.ServiceModel;
using Lantedor.ServiceModel.Publishing;

namespace Lantedor.Media.ExternalServices
{
    public class ExternalServicePool<TInterface, TService> where TService : LantedorService, TInterface
    {
        private readonly ServiceDomain m_domain;
        private readonly string m_poolName;
        private Func<NonPoolableServiceQueue<TInterface>> m_queueFactory = () => new NonPoolableServiceQueue<TInterface>();
        private NonPoolableServiceQueue<TInterface> m_queue;
        private int m_serviceCount;

        public ExternalServicePool(string poolName, string domainName)
        {
            m_poolName = poolName;
            m_domain = new ServiceDomain(domainName);
        }

        public TimeSpan RemoveExtraProcessDelay { get; private set; }

        public void SetServiceQueueFactory(Func<NonPoolableServiceQueue<TInterface>> queueFactory)
        {
            m_queueFactory = queueFactory;
            m_queue = null;
        }

        public void SetRemoveExtraProcessDelay(TimeSpan delay)
        {
            RemoveExtraProcessDelay = delay;
        }

        public IAsyncResult BeginGetService(Predicate<ServiceWrapper<TInterface>> predicate, AsyncCallback callback, object state)
        {
            var completion = new TaskCompletionSource<ServiceWrapper<TInterface>>(state);
            Task.Run(() =>
            {
                try
                {
                    completion.SetResult(GetService(predicate));
                }
                catch (Exception e)
                {
                    completion.SetException(e);
                }

                callback?.Invoke(completion.Task);
            });
            return completion.Task;
        }

        public ServiceWrapper<TInterface> EndGetService(IAsyncResult asyncResult)
        {
            return ((Task<ServiceWrapper<TInterface>>)asyncResult).GetAwaiter().GetResult();
        }

        public void ReleaseService(ServiceWrapper<TInterface> wrapper, bool fromError)
        {
            if (fromError || !Queue.Return(wrapper))
            {
                var service = wrapper.Service as LantedorService;
                if (service != null && m_domain.ServiceExists(service.ServiceName))
                {
                    m_domain.DestroyService(service.ServiceName);
                }
            }
        }

        private NonPoolableServiceQueue<TInterface> Queue
        {
            get { return m_queue ?? (m_queue = m_queueFactory()); }
        }

        private ServiceWrapper<TInterface> GetService(Predicate<ServiceWrapper<TInterface>> predicate)
        {
            var held = Queue.Take(predicate);
            if (held != null)
            {
                return held;
            }

            string name = m_poolName + "/" + System.Threading.Interlocked.Increment(ref m_serviceCount);
            var service = (TInterface)m_domain.CreateService(typeof(TService), name, null);
            return new ServiceWrapper<TInterface>(service);
        }
    }
}
