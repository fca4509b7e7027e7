using System;
using System.Collections.Generic;
using Lantedor.Media.Export;

namespace Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents
{
	/// <summary>
	/// Omnicast player
	/// </summary>
	public interface IOmnicastExporter
	{
		#region Public Events

		///  <summary>
		///  Raised when a statistic event is received.
		///  </summary>
		event EventHandler<ExportStatisticsEventArgs> StatisticsReceived;

		/// <summary>
		/// Raised when completely ended export.
		/// </summary>
		event EventHandler<ExportEndedEventArgs> ExportEnded;

		/// <summary>
		/// Raised when the export bagan
		/// </summary>
		event EventHandler<ExportStartedEventArgs> ExportStarted;

		#endregion Public Events

		#region Public Properties

		/// <summary>
		/// Gets a list of files.
		/// </summary>
		List<string> ExportFileList { get; }

		#endregion Public Properties

		/// <summary>
		/// Begin export operation
		/// </summary>
		/// <param name="startTime">Start export time</param>
		/// <param name="endTime">End export time</param>
		/// <param name="filePath">Export file name</param>
		/// <param name="includeWatermark">Include watermark</param>
		/// <param name="format">Export format</param>
		void BeginExport(DateTime startTime, DateTime endTime, String filePath, Boolean includeWatermark, ExportFormat format);

		/// <summary>
		/// Cancel an export operation
		/// </summary>
		/// <param name="deleteExportFiles">
		/// If <see langword="true"/> deletes export files relative to the current export
		/// operation, else leaves them on disk.
		/// </param>
		void CancelExport(bool deleteExportFiles);

		/// <summary>
		/// Initialize an omnicast exporter.
		/// </summary>
		/// <param name="streamId">Entity stream id</param>
		/// <param name="friendlyName">An optional friendly name</param>
		void Initialize(String streamId, String friendlyName);

        /// <summary>
        /// Initialize an omnicast exporter.
        /// </summary>
        /// <param name="streamId">Entity stream id</param>
        /// <param name="friendlyName">An optional friendly name</param>
        /// <param name="networkAdapterBinding">Network adapter the exporter binds to</param>
	    void Initialize(String streamId, String networkAdapterBinding, String friendlyName);
	}
}
