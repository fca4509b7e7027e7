/*
 * Wraps the SDK's internal extension mapping so bridge code reads and writes it through bridge
 * types. Each property forwards to the wrapped internal object. Media extension interfaces are
 * translated with two static tables built once in the static constructor. Hosting capabilities go
 * through ToBridge/ToInternal extensions. ExtensionMappingExtentions.ToBridge builds one of these
 * around an existing internal mapping, and its ToInternal hands back that same wrapped instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Media.Extension.Bridge.Audio;
using Lantedor.Sdk.Media.Extension.Bridge.Common;
using Lantedor.Sdk.Media.Extension.Bridge.Export;
using Lantedor.Sdk.Media.Extension.Bridge.Video;
using AudioInternal = Lantedor.Sdk.Media.Extension.Audio;
using ExportInternal = Lantedor.Sdk.Media.Extension.Export;
using VideoInternal = Lantedor.Sdk.Media.Extension.Video;
using ExtensionMappingInternal = Lantedor.Sdk.Media.Extension.Contract.ExtensionMapping;

namespace Lantedor.Sdk.Media.Extension.Bridge.Contract
{
    /// <summary>
    /// A definition of what extension type is associated with a client implementation type.
    /// </summary>
    public class ExtensionMapping
    {
        /// <summary>
        /// Maps bridge interface to internal interface, ten pairs; used by the MediaExtensionType
        /// setter.
        /// </summary>
        private static readonly Dictionary<Type, Type> m_mediaExtensionMapping = new Dictionary<Type, Type>();
        /// <summary>
        /// The inverse of the first table, mapping internal to bridge; used by the
        /// MediaExtensionType getter.
        /// </summary>
        private static readonly Dictionary<Type, Type> m_reverseMediaExtensionMapping;

        /// <summary>
        /// Set by both constructors; all state lives in this internal object, not in the wrapper.
        /// </summary>
        protected internal ExtensionMappingInternal ExtensionMappingInstance { get; protected set; }

        static ExtensionMapping()
        {
            m_mediaExtensionMapping = new Dictionary<Type, Type>();

            m_mediaExtensionMapping.Add(typeof (IAudioPlayerExtension), typeof (AudioInternal.IAudioPlayerExtension));
            m_mediaExtensionMapping.Add(typeof (IAudioRecorderExtension), typeof (AudioInternal.IAudioRecorderExtension));
            m_mediaExtensionMapping.Add(typeof (IExportExtension), typeof (ExportInternal.IExportExtension));
            m_mediaExtensionMapping.Add(typeof (IActiveXControlExtension), typeof (VideoInternal.IActiveXControlExtension));
            m_mediaExtensionMapping.Add(typeof (IMotionDetectionExtension), typeof (VideoInternal.IMotionDetectionExtension));
            m_mediaExtensionMapping.Add(typeof (IPtzExtension), typeof (VideoInternal.IPtzExtension));
            m_mediaExtensionMapping.Add(typeof (IVideoExtension), typeof (VideoInternal.IVideoExtension));
            m_mediaExtensionMapping.Add(typeof (IVideoFeedExtension), typeof (VideoInternal.IVideoFeedExtension));
            m_mediaExtensionMapping.Add(typeof(IVideoMetadataExtension), typeof(VideoInternal.IVideoMetadataExtension));
            m_mediaExtensionMapping.Add(typeof (IVideoPlaybackExtension), typeof (VideoInternal.IVideoPlaybackExtension));

            // ToDictionary throws ArgumentException if two bridge types share one internal type,
            // so every internal type added above must be distinct or type initialization fails.
            m_reverseMediaExtensionMapping = m_mediaExtensionMapping.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);
        }

        /// <summary>
        /// Gets or sets the media extension type.
        /// </summary>
        /// <value>
        /// The type of the media extension.
        /// </value>
        public Type MediaExtensionType
        {
            get
            {
                Type ret;

                // Example: if the wrapped instance holds VideoInternal.IPtzExtension, the bridge
                // IPtzExtension is returned. An internal type outside the ten gives
                // NotSupportedException, and a null one makes TryGetValue throw
                // ArgumentNullException.
                if (!m_reverseMediaExtensionMapping.TryGetValue(ExtensionMappingInstance.MediaExtensionType, out ret))
                    throw new NotSupportedException();

                return ret;
            }

            set
            {
                Type ret;

                // Only the ten exact bridge interfaces keyed above pass; a class implementing one
                // of them throws here, and null throws ArgumentNullException from the lookup.
                if (!m_mediaExtensionMapping.TryGetValue(value, out ret))
                    throw new InvalidOperationException("Media extension type must be an interface that implements IMediaExtension");

                // The internal form is stored, so a later get translates it back to the same
                // bridge type.
                ExtensionMappingInstance.MediaExtensionType = ret;
            }
        }

        /// <summary>
        /// Gets or sets the client implementation type.
        /// </summary>
        /// <value>
        /// The type of the client implementation.
        /// </value>
        public Type ClientImplementation
        {
            get { return ExtensionMappingInstance.ClientImplementation; }
            set { ExtensionMappingInstance.ClientImplementation = value; }
        }

        /// <summary>
        /// Gets or sets the service id.
        /// </summary>
        /// <value>
        /// The service id.
        /// </value>
        /// <remarks>Used when multiple implementations of the contract are available</remarks>
        public string ServiceId
        {
            get { return ExtensionMappingInstance.ServiceId; }
            set { ExtensionMappingInstance.ServiceId = value; }
        }

        /// <summary>
        /// Gets or sets the hosting capability.
        /// </summary>
        /// <value>
        /// The hosting capability.
        /// </value>
        public HostingCapabilities HostingCapability
        {
            get
            {
                // Converted on every read; nothing is cached in the wrapper.
                return ExtensionMappingInstance.HostingCapability.ToBridge();
            }
            set
            {
                ExtensionMappingInstance.HostingCapability = value.ToInternal();
            }
        }

        /// <summary>
        /// Shares the given instance rather than copying it, so writes through this wrapper change
        /// the caller's object.
        /// </summary>
        internal ExtensionMapping(ExtensionMappingInternal instance)
        {
            ExtensionMappingInstance = instance;
        }

        public ExtensionMapping()
        {
            // Starts from a fresh internal mapping with that type's own defaults.
            ExtensionMappingInstance = new ExtensionMappingInternal();
        }
    }
}
