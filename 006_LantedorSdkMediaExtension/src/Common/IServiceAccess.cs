/*
 * Exposes a media extension service through a disposable, covariant access handle.
 */
using System;

namespace Lantedor.Sdk.Media.Extension.Common
{
    internal interface IServiceAccess<out TService> : IDisposable where TService : class, IMediaExtension
    {
        TService Service { get; }
    }
}
