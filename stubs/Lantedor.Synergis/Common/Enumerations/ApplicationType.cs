// Stub (maker's library): kinds of applications connected to the directory.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ApplicationType
    {
        Unknown,
        Client
    }
}
