// Stub (maker's library): the newer media host API's playback values that the joined audio engine names: the
// seek generation and parameters, a play speed, stream information and two pipeline events.
using System;

namespace Lantedor.Media.Core
{
    public enum Generation
    {
        None,
    }

    public class SeekParameters
    {
        public Generation Generation { get; set; }
        public DateTime SeekTime { get; set; }
    }

    public class PlaySpeed
    {
        public static readonly PlaySpeed Normal = new PlaySpeed(1.0);

        public PlaySpeed(double value)
        {
            Value = value;
        }

        public double Value { get; private set; }
    }

    public class StreamInformation
    {
    }

    public class PlaybackBufferEventArgs : EventArgs
    {
    }

    public class StreamControllerEventArgs : EventArgs
    {
    }
}
