// Stub (maker's library): an exception carried by an event across a service boundary.
using System;

namespace Lantedor
{
    [Serializable]
    public class SerializableExceptionEventArgs : EventArgs
    {
        public SerializableExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
