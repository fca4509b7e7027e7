// Stub (maker's library): small helpers: a memory copy between native buffers and the time format of logs.
using System;
using System.Runtime.InteropServices;

namespace Lantedor.Utils
{
    public static class Utilities
    {
        public static void CopyMemory(IntPtr destination, IntPtr source, int length)
        {
            var buffer = new byte[length];
            Marshal.Copy(source, buffer, 0, length);
            Marshal.Copy(buffer, 0, destination, length);
        }

        /// <summary>The time as logs write it: hours to milliseconds, with the date when asked.</summary>
        public static string ToLogTime(this DateTime time, bool withDate = false)
        {
            return time.ToString(withDate ? "yyyy-MM-dd HH:mm:ss.fff" : "HH:mm:ss.fff");
        }
    }

    public static class TimeHelper
    {
        public static TimeSpan AbsoluteValue(TimeSpan span)
        {
            return span < TimeSpan.Zero ? span.Negate() : span;
        }
    }
}
