// Stub (maker's library): an export that failed, with its result.
using System;

namespace Lantedor.Media.Export
{
    [Serializable]
    public class ExportException : Exception
    {
        public ExportException(ExportResult result, string message, Exception innerException = null)
            : base(message, innerException)
        {
            Result = result;
        }

        public ExportResult Result { get; private set; }
    }
}
