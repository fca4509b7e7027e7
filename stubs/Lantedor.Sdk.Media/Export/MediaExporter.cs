// Stand-in (archiver server): the internal media SDK's exporter. No archiver streams video here: an export writes,
// on a worker thread, a stand-in G64 file (see G64File) holding one record a frame of the asked range that the
// camera's archive covers, at the camera's frame rate, and raises ExportStarted, StatisticsReceived (each tenth done)
// and ExportEnded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Media.Export
{
    public class MediaExporter : IDisposable
    {
        CameraFeed m_camera;
        volatile bool m_cancel;
        bool m_deleteOnCancel;
        Task m_export;
        volatile bool m_busy;

        public event EventHandler<ExportEndedEventArgs> ExportEnded;
        public event EventHandler<ExportStartedEventArgs> ExportStarted;
        public event EventHandler<ExportStatisticsEventArgs> StatisticsReceived;

        public ExporterCapabilities ExporterCapabilities { get { return ExporterCapabilities.ExportProgressReporting; } }
        public List<string> ExportFileList { get; private set; } = new List<string>();

        public void Initialize(IEngine sdkEngine, Guid cameraGuid)
        {
            if (sdkEngine == null) throw new SdkException("No engine to initialize the exporter with.");
            m_camera = sdkEngine.GetCamera(cameraGuid);
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid, Guid clientSubnet)
        {
            Initialize(sdkEngine, cameraGuid);
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid, Guid[] archiveSources)
        {
            Initialize(sdkEngine, cameraGuid);
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid, Guid clientSubnet, IEnumerable<Guid> archiveSources)
        {
            Initialize(sdkEngine, cameraGuid);
        }

        /// <summary>Starts the export; the file gets the .g64 extension when it has none.</summary>
        public void BeginExport(DateTimeRange range, string filePath, bool includeWatermark)
        {
            if (m_camera == null) throw new SdkException("The exporter is not initialized.");
            if (range == null || range.EndTime < range.StartTime) throw new SdkException("The range to export is not valid.");
            if (m_busy) throw new SdkException("An export is running.");
            if (string.IsNullOrEmpty(filePath)) throw new SdkException("No file to export to.");
            var path = Path.GetFullPath(Path.HasExtension(filePath) ? filePath : filePath + ".g64");
            m_cancel = false;
            m_busy = true;
            m_export = Task.Run(() => Export(range, path, includeWatermark));
        }

        public void CancelExport(bool deleteExportFiles)
        {
            m_deleteOnCancel = deleteExportFiles;
            m_cancel = true;
        }

        public void Dispose()
        {
            m_cancel = true;
            if (m_export != null) m_export.Wait();
        }

        void Export(DateTimeRange range, string path, bool includeWatermark)
        {
            var start = range.StartTime > m_camera.ArchiveStart ? range.StartTime : m_camera.ArchiveStart;
            var end = range.EndTime < m_camera.ArchiveEnd ? range.EndTime : m_camera.ArchiveEnd;
            if (end < start)
            {
                Raise(ExportEnded, new ExportEndedEventArgs(ExportResults.NoVideoAvailable, "The archive holds no video in the range.", null));
                return;
            }
            Raise(ExportStarted, new ExportStartedEventArgs(path));
            try
            {
                var file = new G64File { CameraGuid = m_camera.Id, Width = m_camera.Width, Height = m_camera.Height, FrameRate = m_camera.FrameRate, Range = new DateTimeRange(start, end), Watermark = includeWatermark };
                var step = TimeSpan.FromSeconds(1 / m_camera.FrameRate);
                long total = (long)((end - start).Ticks / step.Ticks) + 1, index = 0;
                long keyEvery = Math.Max(1, (long)Math.Round(m_camera.FrameRate)), tenth = 0;
                for (var time = start; time <= end; time += step, index++)
                {
                    if (m_cancel)
                    {
                        if (m_deleteOnCancel && File.Exists(path)) File.Delete(path);
                        Raise(ExportEnded, new ExportEndedEventArgs(ExportResults.Cancelled, "The export was cancelled.", null));
                        return;
                    }
                    file.Frames.Add(new KeyValuePair<DateTime, bool>(time, index % keyEvery == 0));
                    if (10 * (index + 1) / total > tenth)
                    {
                        tenth = 10 * (index + 1) / total;
                        Raise(StatisticsReceived, new ExportStatisticsEventArgs
                        {
                            ExportPercentComplete = 100.0 * (index + 1) / total,
                            FrameRate = m_camera.FrameRate,
                            BitRate = m_camera.Width * m_camera.Height * 12 * m_camera.FrameRate,
                            TotalBytesTransfered = (index + 1) * 9,
                        });
                    }
                }
                file.Write(path);
                ExportFileList.Add(path);
                Raise(ExportEnded, new ExportEndedEventArgs(ExportResults.Successful, null, null));
            }
            catch (Exception exception)
            {
                Raise(ExportEnded, new ExportEndedEventArgs(ExportResults.ErrorOccured, exception.Message, exception));
            }
        }

        void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (e is ExportEndedEventArgs) m_busy = false;
            if (handler != null) handler(this, e);
        }
    }
}
