// Stub (maker's library): a trace entry with a message (formatted from its arguments) and a detailed message.
namespace Lantedor.Diagnostics.Logging
{
    public class TraceEntry
    {
        public TraceEntry()
        {
        }

        public TraceEntry(string message)
        {
            Message = message;
        }

        public TraceEntry(string format, params object[] args)
        {
            Message = string.Format(format, args);
        }

        public string Message { get; set; }
        public string DetailedMessage { get; set; }

        public TraceEntry SetDetailedMessage(string detailedMessage)
        {
            DetailedMessage = detailedMessage;
            return this;
        }
    }
}
