// Stub (maker's library): internal media SDK type, start of an export, with the file written.
using System;

namespace Lantedor.Sdk.Media.Export
{
    public class ExportStartedEventArgs : EventArgs
    {
        public ExportStartedEventArgs(string completeExportFilePath)
        {
            CompleteExportFilePath = completeExportFilePath;
        }

        public string CompleteExportFilePath { get; private set; }
    }
}
