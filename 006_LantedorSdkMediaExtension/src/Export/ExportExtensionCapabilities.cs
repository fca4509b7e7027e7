using System;

using MediaExport = Lantedor.Media.Export;

namespace Lantedor.Sdk.Media.Extension.Export
{
    /// <summary>
    /// Capabilities of an export extension.
    /// </summary>
    [Flags]
    public enum ExportExtensionCapabilities
    {
        /// <summary>
        /// No capability.
        /// </summary>
        [EnumerationConverter(MediaExport.ExportExtensionCapabilities.None)]
        None = 0,

        /// <summary>
        /// The extension reports the bit rate.
        /// </summary>
        [EnumerationConverter(MediaExport.ExportExtensionCapabilities.BitRate)]
        BitRate = 1,

        /// <summary>
        /// The extension reports the progress.
        /// </summary>
        [EnumerationConverter(MediaExport.ExportExtensionCapabilities.Progress)]
        Progress = 2,

        /// <summary>
        /// The extension reports the frame rate.
        /// </summary>
        [EnumerationConverter(MediaExport.ExportExtensionCapabilities.FrameRate)]
        FrameRate = 4,

        /// <summary>
        /// The extension supports watermarking.
        /// </summary>
        [EnumerationConverter(MediaExport.ExportExtensionCapabilities.Watermarking)]
        Watermarking = 8,

        /// <summary>
        /// The extension raises an event when a new file is exported.
        /// </summary>
        [EnumerationConverter(MediaExport.ExportExtensionCapabilities.ExportingNewFileEvent)]
        ExportingNewFileEvent = 16,

        /// <summary>
        /// All capabilities.
        /// </summary>
        [EnumerationConverter(MediaExport.ExportExtensionCapabilities.All)]
        All = 2147483647,
    }
}
