// Stub (maker's library): internal media SDK type, time a stream started.
using System;

namespace Lantedor.Sdk.Media
{
    public class StartedSinceRefreshedEventArgs : EventArgs
    {
        public StartedSinceRefreshedEventArgs(DateTime startedSince)
        {
            StartedSince = startedSince;
        }

        public DateTime StartedSince { get; private set; }
    }
}
