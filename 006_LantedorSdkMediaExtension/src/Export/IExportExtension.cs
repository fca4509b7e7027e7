using System;

using Lantedor.Sdk.BridgeGenerator.Attributes;
using Lantedor.Sdk.Media.Export;
using Lantedor.ServiceModel;

namespace Lantedor.Sdk.Media.Extension.Export
{
    /// <summary>
    /// Provides methods and functionality to handle the export.
    /// </summary>
    public interface IExportExtension : IMediaExtension
    {
        /// <summary>
        /// Event called when a new exported file has been created.
        /// </summary>
        event EventHandler<ExportStartedEventArgs> ExportingNewFile;

        /// <summary>
        /// Event is raised when export statistics are received.
        /// </summary>
        event EventHandler<ExportStatisticsEventArgs> StatisticsReceived;

        /// <summary>
        /// Initializes the export engine.
        /// </summary>
        /// <param name="streamId">The unique identifier of the stream to export.</param>
        /// <param name="engine">The engine used to validate the export in case of conflict.</param>
        /// <param name="networkAdapterBinding">The network adapter to be use.</param>
        void Initialize(string streamId, IEngine engine, string networkAdapterBinding);

        #region IAsync enabler

        /// <summary>
        /// Export the stream of data.
        /// </summary>
        /// <param name="parameters">Directives for the export.</param>
        /// <param name="callback">Asynchronous callback for the completion of the export.</param>
        /// <param name="state">Internal state of the export.</param>
        [BeginAsynchronousMethod("export")]
        IAsyncResult BeginExport(ExportParameters parameters, AsyncCallback callback, object state);

        /// <summary>
        /// Terminates the export.
        /// </summary>
        /// <param name="asyncResult">Handle for the completion of the export.</param>
        /// <returns>A boolean indicating if the export is successfully completed.</returns>
        [EndAsynchronousMethod("export")]
        bool EndExport(IAsyncResult asyncResult);

        #endregion

        /// <summary>
        /// Cancels the ongoing export.
        /// </summary>
        /// <param name="deleteExportedFiles">Indicates if the exported files must be deleted.</param>
        void CancelExport(bool deleteExportedFiles);

        /// <summary>
        /// Returns the rules for the specified format.
        /// </summary>
        /// <param name="format">The format to get the rules for.</param>
        /// <returns>The rules for the specified format.</returns>
        /// <seealso cref="ExportRule"/>
        ExportRule GetExportRules(ExportFormat format);
    }
}
