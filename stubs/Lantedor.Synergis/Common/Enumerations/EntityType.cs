// Stub (maker's library): kinds of directory entities that are used.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum EntityType
    {
        User,
        Camera,
        SystemConfiguration,
        VideoEncoder,
        Application
    }
}
