// Stub (maker's library): a timer handed out by TimeProvider.GetNewTimer.
using System;
using System.Timers;

namespace Lantedor.Diagnostics.Timing
{
    public interface ITimer : IDisposable
    {
        event ElapsedEventHandler Elapsed;
        bool AutoReset { get; set; }
        double Interval { get; set; }
        void Start();
    }
}
