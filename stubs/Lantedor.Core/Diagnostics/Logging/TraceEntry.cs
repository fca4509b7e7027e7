// Stub (maker's library): one log entry: a formatted message and, optionally, details written below it.
using System;

namespace Lantedor.Diagnostics.Logging
{
    public class TraceEntry
    {
        public TraceEntry()
        {
        }

        public TraceEntry(string format, params object[] args)
        {
            Message = args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        public string Message { get; set; }

        public string DetailedMessage { get; set; }

        public TraceEntry SetDetailedMessage(string detailedMessage)
        {
            DetailedMessage = detailedMessage;
            return this;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(DetailedMessage) ? Message : Message + Environment.NewLine + DetailedMessage;
        }
    }
}
