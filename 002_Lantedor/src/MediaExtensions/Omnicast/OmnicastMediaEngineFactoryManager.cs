/*
 * Exposes a single Omnicast media factory under the scheme key "omnp".
 */
namespace Lantedor.MediaExtensions.Omnicast
{
    using System.Collections.Generic;
    using Lantedor.Media.Core;

    internal class OmnicastMediaEngineFactoryManager : IMediaEngineFactoryManager
    {
        private static readonly Dictionary<string, IMediaEngineFactory> s_omnicastMediaFactories = new Dictionary<string, IMediaEngineFactory>(1) { { "omnp", new OmnicastMediaFactory() } };
        
        public Dictionary<string, IMediaEngineFactory> GetMediaFactories()
        {
            // Returns the shared static dictionary itself, so every manager and caller sees the
            // same instance.
            return s_omnicastMediaFactories;
        }

        public void Dispose()
        {
        }
    }
}
