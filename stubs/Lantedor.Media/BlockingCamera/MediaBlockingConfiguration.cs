// Stub (maker's library): whether a camera's video is blocked for the user.
namespace Lantedor.Media.BlockingCamera
{
    public class MediaBlockingConfiguration
    {
        public MediaBlockingConfiguration()
        {
        }

        public MediaBlockingConfiguration(bool isBlocked)
        {
            IsBlocked = isBlocked;
        }

        public bool IsBlocked { get; private set; }
    }
}
