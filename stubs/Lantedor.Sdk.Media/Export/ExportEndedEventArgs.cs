// Stub (maker's library): internal media SDK type, end of an export.
using System;

namespace Lantedor.Sdk.Media.Export
{
    public class ExportEndedEventArgs : EventArgs
    {
        public ExportEndedEventArgs(ExportResults results, string errorMessage, Exception exceptionDetails)
        {
            Results = results;
            ErrorMessage = errorMessage;
            ExceptionDetails = exceptionDetails;
        }

        public ExportResults Results { get; private set; }
        public string ErrorMessage { get; private set; }
        public Exception ExceptionDetails { get; private set; }
    }
}
