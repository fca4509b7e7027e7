// Stub (maker's library): internal media SDK type, end of a G64-to-ASF conversion.
using System;

namespace Lantedor.Sdk.Media.Export
{
    public class ConversionFinishedEventArgs : EventArgs
    {
        public ConversionFinishedEventArgs(ConversionResult result, string errorMessage, Exception exceptionDetails)
        {
            Result = result;
            ErrorMessage = errorMessage;
            ExceptionDetails = exceptionDetails;
        }

        public ConversionResult Result { get; private set; }
        public string ErrorMessage { get; private set; }
        public Exception ExceptionDetails { get; private set; }
    }
}
