/*
 * Exports the sample source as a text file with one line per second of the requested range.
 * BeginExport runs Export on a task that is also the IAsyncResult, and EndExport waits on that
 * task. Initialize must come first, since it sets the stream id written on every line.
 * CancelExport only deletes the file of the latest BeginExport.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Lantedor.Sdk.Bridge;
using Lantedor.Sdk.Media.Bridge.Export;
using Lantedor.Sdk.Media.Extension.Bridge;
using Lantedor.Sdk.Media.Extension.Bridge.Export;

namespace SampleMediaExtension
{
    /// <summary>
    /// Exports a time range of the sample source to one file. The sample source has no recorded
    /// video, so the file holds one line per second of the range: the stream id and the time.
    /// </summary>
    public class SampleExporter : SampleExtension, IExportExtension
    {
        private string m_streamId;
        /// <summary>
        /// Kept from the latest BeginExport for EndExport's error message and for CancelExport.
        /// </summary>
        private string m_filePath;

        public event EventHandler<ExportStartedEventArgs> ExportingNewFile;

        public event EventHandler<ExportStatisticsEventArgs> StatisticsReceived;

        public void Initialize(string streamId, IEngine engine, string networkAdapterBinding)
        {
            m_streamId = streamId;
        }

        public IAsyncResult BeginExport(ExportParameters parameters, AsyncCallback callback, object state)
        {
            m_filePath = parameters.FilePath;
            // Passing state to StartNew makes it the task's AsyncState, as callers of the
            // Begin/End pattern expect.
            var task = Task.Factory.StartNew(s => Export(parameters), state);
            if (callback != null)
            {
                // The callback receives the finished task as its IAsyncResult.
                task.ContinueWith(t => callback(t));
            }
            return task;
        }

        public bool EndExport(IAsyncResult asyncResult)
        {
            try
            {
                // Result blocks until Export ends. A failure inside Export arrives wrapped in an
                // AggregateException and is rethrown as ExtensionContractException with the first
                // inner exception. The cast needs the task that BeginExport returned.
                return ((Task<bool>)asyncResult).Result;
            }
            catch (AggregateException e)
            {
                throw new ExtensionContractException("The sample could not export to " + m_filePath, e.InnerException);
            }
        }

        public void CancelExport(bool deleteExportedFiles)
        {
            if (deleteExportedFiles && m_filePath != null)
            {
                File.Delete(m_filePath);
            }
        }

        /// <summary>
        /// The same rules apply to every format; the format argument is not read.
        /// </summary>
        public ExportRule GetExportRules(ExportFormat format)
        {
            return new ExportRule
            {
                Capabilities = ExportExtensionCapabilities.Progress | ExportExtensionCapabilities.ExportingNewFileEvent,
                EarliestExportDate = DateTime.MinValue,
                LatestExportDate = DateTime.MaxValue,
                MinimumExportTime = 1,
                MaximumExportTime = 3600
            };
        }

        private bool Export(ExportParameters parameters)
        {
            ExportingNewFile?.Invoke(this, new ExportStartedEventArgs(parameters.FilePath));
            int seconds = (int)(parameters.EndTime - parameters.StartTime).TotalSeconds;
            using (var writer = new StreamWriter(parameters.FilePath))
            {
                // Both ends are included and the seconds are truncated. A 60-second range writes
                // 61 lines, a 2.5-second range writes 3 (at 0, 1 and 2 s), and an end at least a
                // second before the start writes none.
                for (int i = 0; i <= seconds; i++)
                {
                    writer.WriteLine("{0} {1:o}", m_streamId, parameters.StartTime.AddSeconds(i));
                }
            }
            // Statistics are raised once, at 100 %, after the writer is disposed, so the length
            // read is that of the finished file.
            var statistics = new ExportStatisticsEventArgs { ExportPercentComplete = 100, TotalBytesTransfered = new FileInfo(parameters.FilePath).Length };
            StatisticsReceived?.Invoke(this, statistics);
            return true;
        }
    }
}
