// Stub (maker's library): what the media host finds in a media-extension assembly: the factories by URI scheme.
using System;
using System.Collections.Generic;

namespace Lantedor.Media.Engines
{
    public interface IMediaEngineFactoryManager : IDisposable
    {
        Dictionary<string, IMediaEngineFactory> GetMediaFactories();
    }
}
