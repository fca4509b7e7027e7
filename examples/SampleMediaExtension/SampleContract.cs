/*
 * Declares the sample extension to the host: the URI scheme it serves, that it needs no dispatcher
 * thread, and which class implements each of its five extension interfaces, all hosted locally.
 * IsSpecificUri accepts only sample URIs that name a host.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Media.Extension.Bridge.Audio;
using Lantedor.Sdk.Media.Extension.Bridge.Common;
using Lantedor.Sdk.Media.Extension.Bridge.Contract;
using Lantedor.Sdk.Media.Extension.Bridge.Export;
using Lantedor.Sdk.Media.Extension.Bridge.Video;

namespace SampleMediaExtension
{
    /// <summary>
    /// The contract of the sample extension: it serves the URIs of the scheme "sample"
    /// (sample://camera-name) and maps each extension interface it offers to its class.
    /// </summary>
    public class SampleContract : IExtensionContract
    {
        public string Scheme
        {
            get { return "sample"; }
        }

        public bool IsDispatcherThreadRequired
        {
            get { return false; }
        }

        /// <summary>
        /// This is an iterator, so every enumeration builds five new mappings in this fixed order.
        /// </summary>
        public IEnumerable<ExtensionMapping> ExtensionMappings
        {
            get
            {
                yield return Map(typeof(IExportExtension), typeof(SampleExporter), "SampleExporter");
                yield return Map(typeof(IAudioPlayerExtension), typeof(SampleAudioPlayer), "SampleAudioPlayer");
                yield return Map(typeof(IVideoExtension), typeof(SampleVideo), "SampleVideo");
                yield return Map(typeof(IVideoPlaybackExtension), typeof(SamplePlayback), "SamplePlayback");
                yield return Map(typeof(IVideoMetadataExtension), typeof(SampleMetadata), "SampleMetadata");
            }
        }

        public bool IsSpecificUri(Uri source)
        {
            return source.Scheme == Scheme && source.Host.Length > 0;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Each service id is the name of its implementing class.
        /// </summary>
        private static ExtensionMapping Map(Type extensionType, Type implementation, string serviceId)
        {
            return new ExtensionMapping
            {
                MediaExtensionType = extensionType,
                ClientImplementation = implementation,
                ServiceId = serviceId,
                HostingCapability = HostingCapabilities.Locally
            };
        }
    }
}
