// Stub (maker's library): internal media SDK type, an error of a media source.
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(ErrorDetails error)
        {
            Error = error;
        }

        public ErrorDetails Error { get; private set; }
    }
}
