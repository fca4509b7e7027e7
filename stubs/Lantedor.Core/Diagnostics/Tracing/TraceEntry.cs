// Stub (maker's library): a trace entry with a message and a detailed message.
namespace Lantedor.Diagnostics.Tracing
{
    public class TraceEntry
    {
        public TraceEntry(string message)
        {
            Message = message;
        }

        public string Message { get; }
        public string DetailedMessage { get; private set; }

        public TraceEntry SetDetailedMessage(string detailedMessage)
        {
            DetailedMessage = detailedMessage;
            return this;
        }
    }
}
