/*
 * Builds a map from URI scheme to media engine factory once, in the constructor, by walking the
 * extension contracts exposed by ImplementationFactoryManager.Instance. Contracts that share a
 * scheme are collected into a single ExternalMediaFactory. GetMediaFactories hands out a copy of
 * that map. Dispose releases the instance logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Lantedor.Diagnostics.Logging;
using Lantedor.Media.Engines;
using Lantedor.Sdk.Media.Extension.Engines;
using Lantedor.Sdk.Media.Extension.Contract;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    /// <summary>
    /// Extends <see cref="Lantedor.Media.Engines.IMediaEngineFactoryManager"/> to provide an instance of <see cref="Lantedor.Sdk.Media.Extension.Engines.ExternalMediaFactory"/>
    /// </summary>
    internal class MediaEngineFactoryManager : IMediaEngineFactoryManager, IDisposable
    {

        private readonly Dictionary<string, IMediaEngineFactory> m_factories = new Dictionary<string, IMediaEngineFactory>();
        private readonly IInstanceLogger m_logger;

        public MediaEngineFactoryManager()
        {
            m_logger = GlobalLogManager.CreateInstanceLogger(this);

            // An exception from LoadMediaExtensions propagates out of the constructor and stops
            // the loading of any later contracts.
            foreach (IExtensionContract contract in ImplementationFactoryManager.Instance.ExtensionContracts)
            {
                LoadMediaExtensions(contract);
            }
        }

        public Dictionary<string, IMediaEngineFactory> GetMediaFactories()
        {
            // The new dictionary holds the same factory instances, so adding or removing entries
            // in it does not change m_factories.
            return m_factories.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        private void LoadMediaExtensions(IExtensionContract extensionContract)
        {
            string scheme = extensionContract.Scheme;

            IMediaEngineFactory factory;
            // A repeated scheme reuses the existing factory, so its contract is added to that
            // factory rather than replacing it.
            if (!m_factories.TryGetValue(scheme, out factory))
            {
                factory = new ExternalMediaFactory(scheme);
                m_factories.Add(scheme, factory);
            }

            ExternalMediaFactory media = factory as ExternalMediaFactory;
            // An entry under this scheme that is not an ExternalMediaFactory raises
            // MediaExtensionException, which names the contract's type.
            if (media == null)
            {
                throw new Lantedor.Media.MediaExtensions.MediaExtensionException(string.Format("A media extension of type {0} is using reserved schemes.",
                    extensionContract.GetType().FullName));
            }

            media.AddContract(extensionContract);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The logger is released only through an explicit Dispose call.
            if (disposing)
            {
                m_logger.Dispose();
            }
        }
    }
}
