using System;

namespace Lantedor.Sdk.Media.Bridge.Export
{
    /// <summary>
    ///     ConversionResult provides the different results of extracting videos from a G64 file
    ///     into an AVI file.
    /// </summary>
    public enum ConversionResult
    {
        /// <summary>
        ///     If the operation does not know the result
        /// </summary>
        Unknown,
    
        /// <summary>
        ///     If the conversion was successfully done
        /// </summary>
        Successful,
    
        /// <summary>
        ///     If the conversion has been cancelled
        /// </summary>
        Cancelled,
    
        /// <summary>
        ///     If no video has been found in the working file
        /// </summary>
        NoVideoAvailable,
    
        /// <summary>
        ///     If the specified G64 file does not exist
        /// </summary>
        FileNotFound,
    
        /// <summary>
        ///     If something wrong occurred
        /// </summary>
        ErrorOccured = 8
    }

    /// <summary>
    ///     This enum lists the export format available for export.
    /// </summary>
    public enum ExportFormat
    {
        /// <summary>
        ///     G64 format used by Security Center
        /// </summary>
        G64,
    
        /// <summary>
        ///     Proprietary format used by third party media devices
        /// </summary>
        ThirdParty
    }

    /// <summary>
    /// This enum lists all possible value for the Result property.
    /// </summary>
    public enum ExportResults
    {
        /// <summary>
        /// This value is set when we do not know the export results.
        /// </summary>
        Undefined,
        /// <summary>
        /// This value is set when the export is successful.
        /// </summary>
        Successful,
        /// <summary>
        /// This value is set when the export has been canceled.
        /// </summary>
        Cancelled,
        /// <summary>
        /// This value is set when no video is found.
        /// </summary>
        NoVideoAvailable,
        /// <summary>
        /// This value is set if we cannot connect to the archiver configured in the camera/device configuration.
        /// </summary>
        SpecifiedServerUnavailable,
        /// <summary>
        /// This value is set when lost connection with the archiver during the exporting operation.
        /// </summary>
        ConnectionLost,
        /// <summary>
        /// This value is set if nothing is found for the given GUID.
        /// </summary>
        EntityNotFound,
        /// <summary>
        /// This value is set if default archiver port has not been configured in the camera configuration.
        /// </summary>
        MissingConfiguration,
        /// <summary>
        /// This is set when an unexpected error occurred.
        /// </summary>
        ErrorOccured
    }

    /// <summary>
    ///     Exporter capabilities that can be obtained using IExporter.GetCapabilities
    /// </summary>
    [Flags]
    public enum ExporterCapabilities
    {
        /// <summary>
        ///     None
        /// </summary>
        None = 0x0,

        /// <summary>
        ///     Exporter provides notifications for progress reporting.
        /// </summary>
        ExportProgressReporting = 0x1
    }
}
