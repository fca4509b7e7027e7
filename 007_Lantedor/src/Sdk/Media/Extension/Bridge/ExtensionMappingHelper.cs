/*
 * Translates a bridge media extension interface to its internal counterpart through a one-way
 * table filled once in the static constructor. HostingContext.Load calls GetInternalType and
 * throws NotSupportedException on null. Only the ten bridge interfaces listed here can therefore
 * be loaded through the hosting context.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Media.Extension.Contract;
using AudioBridge = Lantedor.Sdk.Media.Extension.Bridge.Audio;
using ExportBridge = Lantedor.Sdk.Media.Extension.Bridge.Export;
using VideoBridge =  Lantedor.Sdk.Media.Extension.Bridge.Video;
using AudioInternal = Lantedor.Sdk.Media.Extension.Audio;
using ExportInternal = Lantedor.Sdk.Media.Extension.Export;
using VideoInternal = Lantedor.Sdk.Media.Extension.Video;

namespace Lantedor.Sdk.Media.Extension.Bridge
{
    public static class ExtensionMappingHelper
    {
        /// <summary>
        /// Keys are bridge interfaces and values are internal ones. Lookup is by exact type, so a
        /// class implementing a bridge interface finds no entry.
        /// </summary>
        private static readonly Dictionary<Type, Type> s_mediaExtensionMapping = new Dictionary<Type, Type>();

        /// <summary>
        /// Runs before the first GetInternalType call, so the table is full by then. Dictionary.Add
        /// throws on a repeated key, which would fail type initialization.
        /// </summary>
        static ExtensionMappingHelper()
        {
            s_mediaExtensionMapping.Add(typeof (AudioBridge.IAudioPlayerExtension), typeof (AudioInternal.IAudioPlayerExtension));
            s_mediaExtensionMapping.Add(typeof(AudioBridge.IAudioRecorderExtension), typeof(AudioInternal.IAudioRecorderExtension));
            s_mediaExtensionMapping.Add(typeof(ExportBridge.IExportExtension), typeof(ExportInternal.IExportExtension));
            s_mediaExtensionMapping.Add(typeof(VideoBridge.IActiveXControlExtension), typeof(VideoInternal.IActiveXControlExtension));
            s_mediaExtensionMapping.Add(typeof(VideoBridge.IMotionDetectionExtension), typeof(VideoInternal.IMotionDetectionExtension));
            s_mediaExtensionMapping.Add(typeof(VideoBridge.IPtzExtension), typeof(VideoInternal.IPtzExtension));
            s_mediaExtensionMapping.Add(typeof(VideoBridge.IVideoExtension), typeof(VideoInternal.IVideoExtension));
            s_mediaExtensionMapping.Add(typeof(VideoBridge.IVideoFeedExtension), typeof(VideoInternal.IVideoFeedExtension));
            s_mediaExtensionMapping.Add(typeof(VideoBridge.IVideoMetadataExtension), typeof(VideoInternal.IVideoMetadataExtension));
            s_mediaExtensionMapping.Add(typeof(VideoBridge.IVideoPlaybackExtension), typeof(VideoInternal.IVideoPlaybackExtension));
        }

        /// <summary>
        /// Gets the internal type corresponding to the specified bridge type.
        /// </summary>
        /// <param name="bridgeType">Type of the bridge.</param>
        /// <returns></returns>
        public static Type GetInternalType(Type bridgeType)
        {
            Type type;
            // A null bridgeType makes TryGetValue throw ArgumentNullException rather than return
            // null.
            if (s_mediaExtensionMapping.TryGetValue(bridgeType, out type))
                return type;

            // Unknown types yield null instead of an exception; the caller decides how to fail.
            return null;
        }
    }
}
