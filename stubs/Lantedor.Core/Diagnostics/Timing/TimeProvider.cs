// Stub (maker's library): the replaceable clock and timer source; by default the system clock and System.Timers timers.
using System;

namespace Lantedor.Diagnostics.Timing
{
    public abstract class TimeProvider
    {
        public static TimeProvider Current { get; set; } = new SystemTimeProvider();

        public abstract DateTime UtcNow { get; }

        public abstract ITimer GetNewTimer();

        private sealed class SystemTimeProvider : TimeProvider
        {
            public override DateTime UtcNow => DateTime.UtcNow;
            public override ITimer GetNewTimer() => new SystemTimer();
        }

        private sealed class SystemTimer : System.Timers.Timer, ITimer
        {
        }
    }
}
