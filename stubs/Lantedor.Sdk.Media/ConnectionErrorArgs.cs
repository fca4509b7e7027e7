// Stub (maker's library): internal media SDK type, a connection error of a player.
using System;

namespace Lantedor.Sdk.Media
{
    public class ConnectionErrorArgs : EventArgs
    {
        public ConnectionErrorArgs(ConnectionError connectionError, string errorDetails)
        {
            ConnectionError = connectionError;
            ErrorDetails = errorDetails;
        }

        public ConnectionError ConnectionError { get; private set; }
        public string ErrorDetails { get; private set; }
    }
}
