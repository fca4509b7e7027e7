// Stand-in (device): the error a Gx control reports (log-on refused, export failed, video stopped).
using Lantedor.Omnicast.Sdk.Types;

namespace Lantedor.Omnicast.Sdk.GxEvents
{
    public class ErrorEventArgs : Lantedor.Media.Video.ErrorEventArgs
    {
        public ErrorEventArgs(SdkErrors code, string message)
        {
            Code = code;
            Message = message;
        }

        public SdkErrors Code { get; private set; }
        public string Message { get; private set; }
    }
}
