// Stub (maker's library): the errors a video player engine reports: the code, its details (a resource number
// or a text) and the event that carries an error.
using System;

namespace Lantedor.Media.Video
{
    public enum ErrorCode
    {
        Unknown,
        CommunicationError,
        DeviceError,
        Disconnected,
        EngineFailure,
        ProxyClearedException,
        UnitPlaybackUnavailable,
        VersionNotInstalled,
        VersionNotSupported,
    }

    [Serializable]
    public class ErrorDetails
    {
        public ErrorDetails(ErrorCode code)
        {
            Code = code;
        }

        public ErrorDetails(ErrorCode code, int messageResourceId)
            : this(code)
        {
            MessageResourceId = messageResourceId;
        }

        public ErrorDetails(ErrorCode code, string message)
            : this(code)
        {
            Message = message;
        }

        public ErrorCode Code { get; private set; }
        public string Message { get; private set; }
        public int MessageResourceId { get; private set; }
    }

    [Serializable]
    public class ErrorEventArgs : EventArgs
    {
    }
}
