// Stand-in (device): the vendor SDK's video exporter. It writes one output file per range (a small header
// naming camera, archiver and range, then one line per second of video), raising progress and completion.
using System;
using StreamWriter = System.IO.StreamWriter;
using Lantedor.Media.Export;
using Lantedor.Omnicast.Sdk.Events;
using Lantedor.Omnicast.Sdk.GxEvents;
using Lantedor.Omnicast.Sdk.Types;

namespace Lantedor.Omnicast.Sdk
{
    public class GxVideoExporter : IDisposable
    {
        private readonly GxUIProxy m_proxy;
        private bool m_cancelled;

        public GxVideoExporter(GxUIProxy proxy, ExportFormat format)
        {
            m_proxy = proxy;
            Format = format;
        }

        public event EventHandler<ExportCompletedEventArgs> Completed;
        public event EventHandler<ConversionStatisticsReceivedEventArgs> ConversionStatisticsReceived;
        public event EventHandler<ErrorEventArgs> Error;

        public ExportFormat Format { get; private set; }
        public bool IsExporting { get; private set; }

        public void Export(Guid cameraGuid, Guid archiverGuid, DateTime startTime, DateTime endTime, string filePath, bool includeWatermark)
        {
            if (m_proxy == null || !m_proxy.IsLoggedOn)
            {
                Error?.Invoke(this, new ErrorEventArgs(SdkErrors.LoginAccessDenied, "Not logged on."));
                return;
            }
            IsExporting = true;
            m_cancelled = false;
            int seconds = Math.Max(1, (int)(endTime - startTime).TotalSeconds);
            using (var writer = new StreamWriter(filePath))
            {
                writer.WriteLine("{0} camera={1} archiver={2} start={3:O} end={4:O} watermark={5}", Format, cameraGuid, archiverGuid, startTime, endTime, includeWatermark);
                for (int i = 0; i < seconds && !m_cancelled; i++)
                {
                    writer.WriteLine(startTime.AddSeconds(i).ToString("O"));
                    ConversionStatisticsReceived?.Invoke(this, new ConversionStatisticsReceivedEventArgs((i + 1) * 100 / seconds));
                }
            }
            IsExporting = false;
            Completed?.Invoke(this, new ExportCompletedEventArgs(m_cancelled ? ExportSessionTaskStatus.Failed : ExportSessionTaskStatus.Success, 0));
        }

        public void Cancel(bool deleteExportFiles)
        {
            m_cancelled = true;
            IsExporting = false;
        }

        public void Dispose()
        {
        }
    }
}
