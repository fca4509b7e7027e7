namespace Lantedor.Sdk.Media.Extension.Bridge.Export
{
    using System;
    using Lantedor.Sdk.Bridge;
    using Lantedor.Sdk.Media.Bridge.Export;

    public interface IExportExtension : IMediaExtension, IDisposable
    {
        /// <summary>
        /// The event to register to be notified when a new file has been created.
        /// Will be raised 0 to n time depending on the number of file generated.
        /// </summary>
        event EventHandler<ExportStartedEventArgs> ExportingNewFile;

        /// <summary>
        /// Get statistic about the export process from the root SDK. Will include Bitrate, FrameRate and Progress
        /// </summary>
        event EventHandler<ExportStatisticsEventArgs> StatisticsReceived;

        /// <summary>
        /// Binds the export to a stream and engine. networkAdapterBinding selects the network
        /// adapter to use.
        /// </summary>
        void Initialize(string streamId, IEngine engine, string networkAdapterBinding);
        
        /// <summary>
        /// Async pattern: every BeginExport is paired with an EndExport on the returned
        /// IAsyncResult.
        /// </summary>
        IAsyncResult BeginExport(ExportParameters parameters, AsyncCallback callback, object state);

        bool EndExport(IAsyncResult asyncResult);

        /// <summary>
        /// The flag selects whether files already written by the export are deleted as well.
        /// </summary>
        void CancelExport(bool deleteExportedFiles);

        ExportRule GetExportRules(Lantedor.Sdk.Media.Bridge.Export.ExportFormat format);
    }
}
