// Stub (maker's library): the events an exporter engine raises to the media host.
using System;

namespace Lantedor.Media.Export
{
    public class ExportStartedEventArgs : EventArgs
    {
        public ExportStartedEventArgs(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; private set; }
    }

    public class ExportEndedEventArgs : EventArgs
    {
        public ExportEndedEventArgs(ExportResult result)
        {
            Result = result;
        }

        public ExportEndedEventArgs(ExportResult result, string message)
            : this(result)
        {
            Message = message;
        }

        public ExportEndedEventArgs(ExportResult result, Exception exception)
            : this(result, exception.Message)
        {
            Exception = exception;
        }

        public ExportResult Result { get; private set; }

        public string Message { get; private set; }

        public Exception Exception { get; private set; }
    }

    public class ExportStatisticsEventArgs : EventArgs
    {
        public ExportStatisticsEventArgs()
        {
        }

        /// <summary>Percentage of the export done; the same value as Progress.</summary>
        public int ExportPercentComplete
        {
            get { return Progress; }
            set { Progress = value; }
        }

        public ExportStatisticsEventArgs(int progress, double bitRate, double frameRate)
        {
            Progress = progress;
            BitRate = bitRate;
            FrameRate = frameRate;
        }

        public int Progress { get; private set; }

        public double BitRate { get; private set; }

        public double FrameRate { get; private set; }
    }
}
