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
        public double BitRate { get; set; }

        public double ExportPercentComplete { get; set; }

        public double FrameRate { get; set; }

        public long TotalBytesTransfered { get; set; }
    }
}
