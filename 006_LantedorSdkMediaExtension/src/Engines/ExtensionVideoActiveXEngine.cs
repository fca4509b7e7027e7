/*
 * Wraps an ActiveX control extension as a video engine. Initialize picks the live video stream,
 * accepting alternatives, creates the SDK Engine on first use and passes both with the video
 * container to the extension, returning its answer. Clean cleans the extension and disposes the
 * Engine, and runs on dispose; detaching only cleans the extension.
 */
namespace Lantedor.Sdk.Media.Extension.Engines
{
    using Lantedor.Media;
    using Lantedor.Media.Video;
    using Lantedor.Net.Streaming;
    using Lantedor.Net.Streaming.Sdp;
    using Lantedor.Sdk.Media.Extension.Sequences;
    using Lantedor.Sdk.Media.Extension.Video;

    /// <summary>
    /// Represents an engine that implements ActiveX control capabilities extensions.
    /// </summary>
    internal sealed class ExtensionVideoActiveXEngine : ExtensionVideoEngineBase<IActiveXControlExtension>
    {
        #region Fields

        /// <summary>
        /// Created on the first Initialize and reused until Clean sets it back to null.
        /// </summary>
        Engine m_sdkEngine;

        #endregion

        public ExtensionVideoActiveXEngine(IActiveXControlExtension extension, ExtensionSession session, VideoExtensionCapabilitySet capabilitySet)
            : base(extension, session, capabilitySet)
        {
        }

        protected override void OnDispose()
        {
            Clean();
        }

        /// <summary>
        /// Dispose releases the extension before OnDispose runs, so the extension is cleaned as it is released.
        /// </summary>
        public override void DetachExtension()
        {
            Extension.Clean();
        }

        /// <summary>
        /// Both fields are null-checked and the Engine is nulled after disposal, so repeated calls
        /// dispose it once.
        /// </summary>
        internal void Clean()
        {
            if (Extension != null)
            {
                Extension.Clean();
            }

            if (m_sdkEngine != null)
            {
                m_sdkEngine.Dispose();
                m_sdkEngine = null;
            }
        }

        /// <summary>
        /// After Clean, the next call builds a fresh Engine from the datastore proxy.
        /// </summary>
        internal bool Initialize(IMediaPlayerConfiguration configuration)
        {
            var videoUri = configuration.Streams.Get(MediaType.VIDEO, StreamingMode.LIVE, checkAlternatives: true);

            if (m_sdkEngine == null)
            {
                m_sdkEngine = new Engine(configuration.DatastoreProxy);
            }

            return Extension.Initialize(videoUri, m_sdkEngine, configuration.VideoContainer);
        }
    }
}
