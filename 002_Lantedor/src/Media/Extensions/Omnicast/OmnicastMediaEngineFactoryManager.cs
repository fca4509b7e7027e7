/*
 * Publishes a single Omnicast media factory under the key "omnp". Dispose does nothing because no
 * resources are held.
 */
using Lantedor.Media.Engines;
using System;
using System.Collections.Generic;

namespace Lantedor.Media.Extensions.Omnicast
{
    internal class OmnicastMediaEngineFactoryManager : IMediaEngineFactoryManager
    {
        /// <summary>
        /// The dictionary is built once and shared, so every caller receives this same instance.
        /// </summary>
        private static readonly Dictionary<string,IMediaEngineFactory> s_omnicastMediaFactories = new Dictionary<string, IMediaEngineFactory>(1) { { "omnp" , new OmnicastMediaFactory() }};

        #region IMediaEngineFactoryManager Members

        public Dictionary<string, IMediaEngineFactory> GetMediaFactories()
        {
            return s_omnicastMediaFactories;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion
    }
}
