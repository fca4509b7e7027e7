// Stub (maker's library): internal media SDK type, a stream starting on an analog monitor.
using System;
using System.Net;

namespace Lantedor.Sdk.Media.AnalogMonitor
{
    public class BeginPlayEventArgs : EventArgs
    {
        public BeginPlayEventArgs(Guid analogMonitorId, Guid sourceId, string compression, IPEndPoint multicastEndPoint)
        {
            AnalogMonitorId = analogMonitorId;
            SourceId = sourceId;
            Compression = compression;
            MulticastEndPoint = multicastEndPoint;
        }

        public Guid AnalogMonitorId { get; private set; }
        public Guid SourceId { get; private set; }
        public string Compression { get; private set; }
        public IPEndPoint MulticastEndPoint { get; private set; }
    }
}
