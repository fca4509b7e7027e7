// Stand-in (device): the vendor SDK's web-window proxy; only its application types (with the modules and
// configuration files each one depends on, none for the stand-in) are used.
namespace Lantedor.Omnicast.Sdk
{
    public class GxUIProxyWebWnd
    {
        public enum ApplicationType
        {
            [InitializationErrorHandler(InitializationErrorHandlerAttribute.InitializationErrorHandlers.FileLog)]
            SecurityDesk,
        }
    }
}
