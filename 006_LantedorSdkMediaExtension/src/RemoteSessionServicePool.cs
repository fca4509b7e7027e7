/*
 * Keeps one shared pool of remote extension sessions, built on ExternalServicePool with
 * IRemoteExtensionSession as the service and RemoteExtensionSession as the implementation.
 */
using System;
using Lantedor.Media.ExternalServices;
using Lantedor.ServiceModel;
using Lantedor.ServiceModel.Publishing.Core;
using Lantedor.Sdk.Media.Extension;

namespace Lantedor.Sdk.Media.Extension
{
   internal class RemoteSessionServicePool : ExternalServicePool<IRemoteExtensionSession, RemoteExtensionSession>
    {
        internal static RemoteSessionServicePool Instance { get; private set; }

        static RemoteSessionServicePool()
        {
            Instance = new RemoteSessionServicePool();
        }

       /// <summary>
       /// Swaps in a new pool; any reference to the previous Instance that callers already hold
       /// still points to the old pool.
       /// </summary>
       internal static void Reinitialize()
       {
           Instance = new RemoteSessionServicePool();
       }
       private RemoteSessionServicePool()
            : base("RemoteSessionPool", "Lantedor.MediaExtensions")
       {
            // Every service queue of this pool is a NonPoolableServiceQueue.
            this.SetServiceQueueFactory(() => new NonPoolableServiceQueue<IRemoteExtensionSession>());


           // new TimeSpan(0) is zero ticks, so the delay is none.
           SetRemoveExtraProcessDelay(new TimeSpan(0));
       }




        /// <summary>
        /// Reads the global service host's portal on each call instead of keeping its own copy.
        /// </summary>
        public IServicePortal ServicePortal
        {
            get { return GlobalServiceHost.ServicePortal; }
        }
    }
}
