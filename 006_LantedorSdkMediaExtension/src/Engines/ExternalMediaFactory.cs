using System;
using System.Collections.Generic;
using Lantedor.Diagnostics.Logging;
using Lantedor.Media;
using Lantedor.Media.Engines;
using Lantedor.Media.Engines.AudioRecorder;
using Lantedor.Media.Engines.Exporter;
using Lantedor.Media.Engines.Player;
using Lantedor.Media.Engines.PtzCoordinatesManager;
using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Extension.Audio;
using Lantedor.Sdk.Media.Extension.Contract;
using Lantedor.Sdk.Media.Extension.Export;
using Lantedor.Sdk.Media.Extension.Video;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    /// <summary>
    /// Creates extension media engines
    /// </summary>
    internal sealed class ExternalMediaFactory : IMediaEngineFactory, IDisposable
    {
        private readonly List<IExtensionContract> m_knownContracts;
        private readonly IInstanceLogger m_logger;
        private readonly string m_scheme;
        private bool m_isDisposed;

        public ExternalMediaFactory(string scheme)
        {
            m_scheme = scheme;
            m_knownContracts = new List<IExtensionContract>();
            m_logger = GlobalLogManager.CreateInstanceLogger(this, scheme);
        }

        #region IMediaFactory Members

        /// <summary>
        /// <see cref="IMediaEngineFactory.CreateAudioPlayerEngine"/>
        /// </summary>
        public IAudioPlayerEngine CreateAudioPlayerEngine(Uri source, string friendlyName, MediaContext context)
        {
            ExtensionSession session;
            IAudioPlayerExtension audioEngine = GetExtension<IAudioPlayerExtension>(source, friendlyName, context, out session);
            var engine = new ExtensionAudioPlayerEngine(audioEngine, session);
            return engine;
        }

        /// <summary>
        /// <see cref="IMediaEngineFactory.CreateAudioRecorderEngine"/>
        /// </summary>
        public IAudioRecorderEngine CreateAudioRecorderEngine(Uri source, string friendlyName, MediaContext context)
        {
            ExtensionSession session;
            var recorderEngine = GetExtension<IAudioRecorderExtension>(source, friendlyName, context, out session);
            // The extension is returned as the engine without a wrapper. The result is null when
            // it does not also implement IAudioRecorderEngine.
            return recorderEngine as IAudioRecorderEngine;
        }

        /// <summary>
        /// <see cref="IMediaEngineFactory.EngineRunsOnDispatcher"/>
        /// </summary>
        public bool EngineRunsOnDispatcher(Uri source)
        {
            // Throws MediaExtensionException when no known contract, or more than one, claims the
            // source.
            var contract = FindContract(source);
            return contract.IsDispatcherThreadRequired;
        }

        /// <summary>
        /// <see cref="IMediaEngineFactory.CreateExportEngine"/>
        /// </summary>
        public IExporterEngine CreateExportEngine(Uri source, string friendlyName, MediaContext context)
        {
            ExtensionSession session;
            IExportExtension exportEngine = GetExtension<IExportExtension>(source, friendlyName, context, out session);
            var engine = new ExtensionExporterEngine(exportEngine, session);
            // Unlike the audio player wrapper, the export wrapper is initialized before it is
            // returned.
            Init(engine);
            return engine;
        }

        /// <summary>
        /// <see cref="IMediaEngineFactory.CreatePtzEngine"/>
        /// </summary>
        public IPtzCoordinatesManagerEngine CreatePtzEngine(Uri source, string friendlyName, MediaContext context)
        {
            ExtensionSession session;
            IPtzExtension ptzEngine = GetExtension<IPtzExtension>(source, friendlyName, context, out session);
            // The extension is returned as the engine without a wrapper. The result is null when
            // it does not also implement IPtzCoordinatesManagerEngine.
            return ptzEngine as IPtzCoordinatesManagerEngine;
        }

        /// <summary>
        /// <see cref="IMediaEngineFactory.CreateVideoEngine"/>
        /// </summary>
        public IVideoPlayerEngine CreateVideoEngine(Uri source, string friendlyName, MediaContext context)
        {
            ExtensionSession session;
            // This is the only engine that passes true for recreateIfAlreadyExists. Every other
            // engine goes through the overload that passes false.
            var videoEngine = GetExtension<IVideoExtension>(source, friendlyName, context, out session, true);
            // Uri.Scheme is always lower case, so this match is exact. For these sources the
            // extension object itself is returned, not wrapped and never given InitializeEngine.
            // The result is null if it does not implement IVideoPlayerEngine.
            if (source.Scheme == "omnp")
            {
                return videoEngine as IVideoPlayerEngine;
            }

            var engine = new ExtensionVideoPlayerEngine(videoEngine, session);
            Init(engine);
            return engine;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // Finalize is not implemented (we don't have unmanaged resource to free).
        }

        private void Dispose(bool disposing)
        {
            if (m_isDisposed)
                return; // Already disposed!

            // The flag is set before anything is disposed, so a re-entrant Dispose returns at
            // once.
            m_isDisposed = true;

            if (disposing)
            {
                // Dispose managed resources.
                m_logger.Dispose();

                // The factory owns every contract added through AddContract, so it disposes them
                // here. The list is cleared so a contract cannot be reached after disposal.
                foreach (IExtensionContract contract in m_knownContracts)
                {
                    contract.Dispose();
                }
                m_knownContracts.Clear();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds the contract.
        /// </summary>
        /// <param name="contract">The contract.</param>
        internal void AddContract(IExtensionContract contract)
        {
            // The contract is read before it is stored. If ReadContract throws, the factory never
            // sees this contract.
            ExtensionSessionProvider.Instance.ReadContract(contract);

            // This is an internally owned object. The caller should not dispose it.
            m_knownContracts.Add(contract);
        }

        /// <summary>
        /// Initializes the specified engine.
        /// </summary>
        /// <typeparam name="TExtension">The type of the extension.</typeparam>
        /// <param name="engine">The engine.</param>
        private static void Init<TExtension>(ExtensionEngineBase<TExtension> engine) where TExtension : class, IMediaExtension
        {
            engine.InitializeEngine();
        }
        
        /// <summary>
        /// Finds the contract.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The contract.</returns>
        /// <exception cref="MediaExtensionException"></exception>
        private IExtensionContract FindContract(Uri source)
        {
            IExtensionContract contract = null;
            // Every contract is asked, even after one has matched. Exactly one contract must claim
            // the source: a second match throws, and so does no match.
            foreach (IExtensionContract c in m_knownContracts)
            {
                if (contract == null)
                {
                    if (c.IsSpecificUri(source))
                        contract = c;
                }
                else
                {
                    if (c.IsSpecificUri(source))
                    {
                        var exception = new MediaExtensionException(string.Format("Two different assemblies are fighting to handle the {0} scheme. Check the executing folder to find old assemblies.", m_scheme));
                        m_logger.TraceError(exception, "Error while loading media extension. See exception details.");
                        throw exception;
                    }
                }
            }

            if (contract == null)
            {
                MediaExtensionException e = new MediaExtensionException(string.Format("The given source URI is not specifically handled by any external engine for scheme {0}.", m_scheme));
                m_logger.TraceError(e, "Error while loading media extension. See exception details.");
                throw e;
            }
            return contract;
        }

        /// <summary>
        /// Gets the extension.
        /// </summary>
        /// <typeparam name="TExtension">The type of the extension.</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="friendlyName">Name of the friendly.</param>
        /// <param name="context">The context.</param>
        /// <param name="extensionSession">The extension session.</param>
        /// <returns></returns>
        private TExtension GetExtension<TExtension>(Uri source, string friendlyName, MediaContext context, out ExtensionSession extensionSession) where TExtension : class, IMediaExtension
        {
            return GetExtension<TExtension>(source, friendlyName, context, out extensionSession, false);
        }

        /// <summary>
        /// Gets the extension.
        /// </summary>
        /// <typeparam name="TExtension">The type of the extension.</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="friendlyName">Name of the friendly.</param>
        /// <param name="context">The context.</param>
        /// <param name="extensionSession">The extension session (out).</param>
        /// <param name="recreateIfAlreadyExists">If already exists a session and TRUE then session gets disposed and recreated.
        /// If FALSE then no session is returned.</param>
        /// <returns>The session</returns>
        /// <exception cref="EngineInitializationException">
        /// </exception>
        private TExtension GetExtension<TExtension>(Uri source, string friendlyName, MediaContext context, out ExtensionSession extensionSession, bool recreateIfAlreadyExists) where TExtension : class, IMediaExtension
        {
            IExtensionContract contract = FindContract(source);

            // Sessions are keyed by the caller's token, so engines created with the same token
            // share one session and its controllers.
            extensionSession = ExtensionSessionProvider.Instance.GetSession(context.Token, contract, recreateIfAlreadyExists);
            var videoExtension = (TExtension)extensionSession.Get(typeof(TExtension), friendlyName);
            // Get returns null when the session does not know this extension type. A non-null
            // object of the wrong type fails the cast above with InvalidCastException instead.
            if (videoExtension == null)
            {

                throw new EngineInitializationException("Could not create a proper extension for source=" + source);
            }
            return videoExtension;
        }

        #endregion
    }
}
