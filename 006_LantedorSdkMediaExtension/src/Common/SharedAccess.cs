/*
 * Hands out the service with no locking; disposing it releases nothing, so any number may exist at
 * once.
 */
using System;

namespace Lantedor.Sdk.Media.Extension.Common
{
    internal class SharedAccess<TService> : IServiceAccess<TService> where TService : class, IMediaExtension
    {
        public TService Service { get; private set; }

        internal SharedAccess(TService service)
        {
            Service = service;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
