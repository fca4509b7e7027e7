// Stub (maker's library): the entry point of a media plug-in: the media host creates each implementing class
// it finds in a plug-in assembly and asks it for its engine factories, one per URI scheme.
using System.Collections.Generic;

namespace Lantedor.Media.Engines
{
    public interface IMediaEngineFactoryManager
    {
        Dictionary<string, IMediaEngineFactory> GetMediaFactories();
    }
}
